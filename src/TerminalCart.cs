using UnityEngine;

// Терминал для вызова вагонетки
public class TerminalCart : ButtonActivable {

	public Transform targetToMove;
	public Cart cart;
	public TerminalCart terminalNext;

	public TextMesh textMesh;	// Ссылка на 3D-текст для отображения состояния терминала ("Активен, Отключен")

	public bool call;			// Вызвана ли вагонетка к этому терминалу
	public PlayerControl localPlayer;	// Объект управляющий игроком (ссылка на локальный объект управляющий перемещением игрока)
	private bool playerInside;	// Если true, значит игрок находится возле терминала для его активации

	// Активация/деактивация терминала по кнопке
	public override void ActiviteByButton( bool active ) {
		// One flag drives both enabled and call: switching on requests the cart straight away, and
		// switching off also cancels a pending request.
		enabled = active;
		call = active;
		// A disabled terminal gets no Update, so its off state is shown here.
		if( !active && textMesh != null ) {
			textMesh.text = "Отключен\n";
		}
	}

	// Start is called before the first frame update
	void Start () {
		// Если нет 3D-текста, то пытаемся его взять
		if( textMesh == null ) {
			textMesh = GetComponentInChildren<TextMesh>();
		}
		// И если есть текст, то задаём ему размер
		if( textMesh != null ) {
			textMesh.transform.localScale = transform.localScale;
		}
		localPlayer = FindObjectOfType<PlayerControl>();
		// call is cleared here, so a true value set in the inspector is discarded.
		call = false;
	}
	
	// Update is called once per frame
	void Update () {
		if( textMesh != null ) {
			if( enabled ) {
				textMesh.text = "Активен\n";
			} else {
				textMesh.text = "Отключен\n";
			}
		}
		// Update runs only while the component is enabled, so a pending call is retried every
		// frame until cart.SetTerminal accepts it; while it is refused, "Ожидайте" is appended
		// after the status line.
		if( call ) {
			if( !cart.SetTerminal( this ) ) {
				if( textMesh != null ) {
					textMesh.text += "Ожидайте";
				}
			} else {
				call = false;
			}
		}
	}

	// Интерфейс для активации терминала со стороны других классов (например, InputActivator)
	public void OnUse() {
		// OnUse sets call even when disabled, but Update does not run then, so the request waits
		// until ActiviteByButton(true) or some other code re-enables the component.
		call = true;
		if( enabled ) {
			cart.SetTerminal( this );
		}
	}

	// Нахождение коллайдера возле терминала
	private void OnTriggerStay( Collider collider ) {
		if( collider.CompareTag("Player") && PlayerControl.PC.isActionUse() ) {
			OnUse();
		}
	}
	
	// Обработка коллайдера, когда игрок прикоснулся к терминалу на расстоянии активации
	private void OnTriggerEnter( Collider collider ) {
		if( localPlayer.gameObject == collider.gameObject ) {
			playerInside = true;
		}
	}
	
	// Обработка коллайдера, когда игрок ушёл с расстояния активации
	private void OnTriggerExit( Collider collider ) {
		if( localPlayer.gameObject == collider.gameObject ) {
			playerInside = false;
		}
	}
	
	// Вывод на экран надписи о возможности вызова с помощью кнопки активации
	private void OnGUI() {
		if( enabled && playerInside ) {
			Vector3 p = Camera.main.WorldToScreenPoint( transform.position + Vector3.up );
			GUI.Box( new Rect(p.x-50,Screen.height-p.y-60,100,40), "Вызвать\n(Е)" );
		}
	}
}
