using UnityEngine;

// Основной класс для активации терминала/видеомагнитофона
public class TerminalActivator : MonoBehaviour {
	
	private PlayerControl playerObject;		// Ссылка на игрока и его управление (трансформ, коллайдер и т.д.)
	
	public GameObject gameObject_Base;	// База видеомагнитофона (т.е. его корпус)

	public TextMesh textMesh;			// Ссылка на 3D-текст для отображения состояния видеомагнитофона ("Включен, Отключен")

	public AudioClip clipUse;			// Звук при использовании видеомагнитофона
	
	public Transform transformShowPoint;// Позиция камеры для отображения сцены-заставки (или ролика) на видеомагнитофоне
	
	private FollowObject camShow;		// Компонент слежения 'FollowObject', установленный на главную камеру, который камеру и управляет

	public bool isNeedActive = true;	// Если true, то необходимо активировать мышкой со стороны игрока
	
	private int stage = 0;				// Текущая стадия. stage=0 - ничего не делаем (ещё не активирован), stage=1 - идёт заставка при включении (после активации), stage=2 - видеомагнитофон успешно включился
	private float time;					// Текущее время, для определения состояния и таймера
	private bool alreadyUsed = false;	// Был ли уже использован переключатель (если да, то больше не срабатывает)
	
	private bool playerInside = false;	// Если true, значит игрок находится возле видеомагнитофона для его активации

	// Включился ли видеомагнитофон и был ли он уже использован
	public bool IsUsed() {
		// Reports true only while the cut-in is in stage 2 (the camera going back) after it was used.
		return (stage == 2) && alreadyUsed;
	}
	
	// Служебная процедура первичной инициализации
	private void Casting() {
		playerObject = FindObjectOfType<PlayerControl>();
	}
	
	void Start () {
		// Находим компонент слежения 'FollowObject' на главной камере
		camShow = Camera.main.GetComponent<FollowObject>();
		// Если нет 3D-текста, то пытаемся его взять
		if( textMesh == null ) {
			textMesh = GetComponentInChildren<TextMesh>();
		}
		// Устанавливаем начальные значения переменных
		stage = 0; time = 0.0f;
		// playerObject is set by Casting() below, before any trigger handler runs.
		playerObject = null;
		// И если есть текст, то задаём ему состояние и размер
		if( textMesh != null ) {
			textMesh.text = "Отключен\n";
			textMesh.transform.localScale = transform.localScale;
		}
		Casting();
	}
	
	void Update () {
		// Если включен скрипт, то обновляем 3D-текст на видеомагнитофоне
		if( this.enabled && textMesh != null ) {
			// Runs every frame while the script is enabled, so the "Отключен" text set in Start is
			// replaced on the first Update.
			textMesh.text = "Активен\n";
		}
		
		// Если stage не 0 (т.е. не нужно ничего обрабатывать во время stage==0), и камера в нужном состоянии
		if( stage != 0 && camShow.TargetGoal() ) {
			// Если переходная cтадия, то показываем сцену-заставку (картинку или видеоролик)
			if( stage == 1 ) {
				// Time only advances while camShow.TargetGoal() is true, so the one and two second
				// marks count from when the camera reaches its goal, not from OnUse.
				time += Time.deltaTime;
				// Меняем состояние объекта-видеомагнитофона на основе таймера, если уже какое-то время запущена стадия 1
				if( time >= 1.0f ) {
					// Called on every frame from one second to two seconds, not once; anything
					// placed in ActivateObject has to tolerate repeated calls.
					ActivateObject();
					// И если прошло 2 секунды, то возвращаем камеру к игроку
					if( time >= 2.0f ) {
						// Retargeting to the player sends the camera back, and TargetGoal() gates
						// the next step, so the switch to stage 0 waits until the camera arrives
						// at the player.
						camShow.target = playerObject.transform;
						stage = 2;						// Включился
					}
				}
			// Если стадия 2 (т.е. видеомагнитофон включён), то
			} else {
				// Сбрасываем таймер, возвращаем управление игроку и камеру, а также ставим сцену в состояние 0
				time = 0.0f;
				// Control returns to the player only after the camera is back, and camShow is
				// switched off so it stops following.
				playerObject.enabled = true;
				camShow.enabled = false;
				stage = 0;
			}
		}
	}
	
	// Активация объекта во время заставки
	private void ActivateObject() {
	}
	
	// Интерфейс для активации видеомагнитофона со стороны других классов (например, InputActivator)
	public void OnUse() {
		// Freezes the player and hands the camera to the show point; Update needs
		// camShow.TargetGoal() to become true at that point, or the sequence never moves forward.
		playerObject.enabled = false;		// Не передвигаемся
		camShow.enabled = true;			// Центрируем камеру на видеомагнитофоне
		camShow.target = transformShowPoint;// И задаём позицию центровки по точке просмотра
		stage = 1;							// И активируем стадию просмотра
		alreadyUsed = true;					// Больше не срабатывает
		// Resetting time lets a second OnUse during the cut-in start the two second count again.
		time = 0.0f;
		// Проигрываем звук
		if( clipUse != null ) {
			AudioSource.PlayClipAtPoint( clipUse, transform.position );
		}
	}
	
	// Вход коллайдера, если получилось, обрабатываем, что возле видеомагнитофона
	private void OnTriggerStay( Collider collider ) {
		// Если уже активирован в прошлый раз, то и сейчас можно не обрабатывать 
		if( this.enabled && stage == 0 && !alreadyUsed && collider.gameObject.CompareTag("Player") ) {
			// Запускаем заставку по кнопке использования, или сразу, если действие игрока не нужно
			if( !isNeedActive || playerObject.isActionUse() ) {
				OnUse();
			}
		}
	}
	
	// Обработка коллайдера, когда игрок прикоснулся к видеомагнитофону на расстоянии активации
	private void OnTriggerEnter( Collider collider ) {
		if( playerObject.gameObject == collider.gameObject ) {
			playerInside = true;
		}
	}
	
	// Обработка коллайдера, когда игрок ушёл с расстояния активации
	private void OnTriggerExit( Collider collider ) {
		if( playerObject.gameObject == collider.gameObject ) {
			playerInside = false;
		}
	}
	
	// Вывод на экран надписи о возможности активации видеомагнитофона с помощью кнопки активации
	private void OnGUI() {
		// Если еще не использовали видеомагнитофон, то рисуем надпись
		if( enabled && playerInside && !alreadyUsed ) {
			// One unit above the pivot; the Y is flipped because GUI rects measure from the top of
			// the screen while screen points measure from the bottom.
			Vector3 p = Camera.main.WorldToScreenPoint( transform.position + Vector3.up );
			GUI.Box( new Rect(p.x-50,Screen.height-p.y-60,100,40), "Использовать\n(Е)" );
		}
	}
}
