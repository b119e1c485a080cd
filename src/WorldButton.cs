using UnityEngine;

// Класс для обработки коллайдера при прикосновении с кнопкой, и если есть объект для посылки сообщения, то и посылка сообщения
public class WorldButton : MonoBehaviour {

	// Объект к которому направляется сообщения 'ActiviteByButton' (логическое вкл/выкл объекта)
	public GameObject goTarget;

	// Переменная для того, чтобы можно было активировать, если есть батарейка на указанном объекте
	public BatteryBase battery;

	// Если нужна активация только на то время, пока стоим на кнопке, иначе одно нажатие = поменяли состояние
	public bool bNeedHold;			// Удерживать ли эту кнопку?
	public bool bEnable = true;			// Активна ли кнопка? 
	public bool bContact = false;		// Прикасаются ли к кнопке?
	
	// Компоненты кнопки для анимации её шляпки
	public GameObject buttonHead;
	private float buttonHeadPopDepth;		// Глубина выдавливания шляпки (настраивается автоматически на основе local position шляпки)
	public float buttonHeadPushDepth = 1.0f;	// Глубина вдавливания шляпки (в абсолютных настройках)
	public float buttonHeadPushSpeed = 5.0f;	// Скорость вдавливания/выдавливания шляпки (в абсолютных настройках)
	
	private void Awake() {
	}

	// Start is called before the first frame update
	void Start () {
		// Если есть ссылка на шляпку кнопки, то запоминаем её позицию local position для вдавливания/выдавливания
		if( buttonHead != null ) {
			buttonHeadPopDepth = buttonHead.transform.localPosition.y;
		}
	}

	// Если необходимо, то посылаем сообщение, чтобы пробудить объект
	private void ContactSendMessage() {
		// Если есть ссылка на целевой объект
		if( goTarget != null ) {
			// Посылаем сообщение, чтобы активировать объект
			if( bContact ) {
				// Contact always sends true; false is sent only for hold buttons, so a toggle
				// button, once pressed, keeps its target switched on.
				goTarget.SendMessage( "ActiviteByButton", true, SendMessageOptions.DontRequireReceiver );
			// Иначе если нужно погасить, Можно только кнопкой
			} else if( bNeedHold ) {
				goTarget.SendMessage( "ActiviteByButton", false, SendMessageOptions.DontRequireReceiver );
			}
		}
	}

	void Update () {
		// Если есть ссылка на батарейку, то обновляем, что мы можем выключить/включить кнопку
		if( battery != null ) {
			// The battery overrides bEnable every frame, so values set elsewhere only last while
			// no battery is linked.
			bEnable = battery.haveBattery;
		}

		// Если задана шляпка, то управляем ею, если .bContact (если есть какие-либо предметы или игрок), то опускаем шляпку, иначе - возвращаем
		if( buttonHead != null ) {
			Vector3 p = buttonHead.transform.localPosition;
			if( bContact ) {
				// Exponential approach: at 60 fps with speed 5 the head moves about 8% of the
				// remaining distance each frame. The push depth is an absolute local Y, not an
				// offset from the rest position.
				p.y = Mathf.Lerp( p.y,buttonHeadPushDepth, Time.deltaTime * buttonHeadPushSpeed );
			} else {
				// Rises twice as fast as it sinks.
				p.y = Mathf.Lerp( p.y,buttonHeadPopDepth, Time.deltaTime * buttonHeadPushSpeed * 2.0f );
			}
			buttonHead.transform.localPosition = p;
		}
	}
	
	// Обработка триггера, что прикоснулись к кнопке (пытаемся запитать, разбудить, что-нибудь сделать)
	private void OnTriggerEnter( Collider collider ) {
		// Если кнопка выключена, то не активируем
		if( !bEnable )
			return;

		// Если прикоснулись игроком или 'разрушительным объектом' (бочка и т.п.), то активируем выбраный объект
		if( collider.CompareTag("Player") || collider.CompareTag("HeavyItem") ) {
			bContact = true;
			ContactSendMessage();
		}
	}

	// Если ушли из зоны кнопки, то завершаем, что мы прикасались (если надо)
	private void OnTriggerExit( Collider collider ) {
		// Если кнопка выключена, то не активируем
		if( !bEnable )
			return;
		
		// Если ушёл игрок или 'разрушительный объект' (бочка и т.п.), то сообщаем выбраному объекту
		if( collider.CompareTag("Player") || collider.CompareTag("HeavyItem") ) {
			if(bNeedHold) {
				// Any one tagged object leaving clears contact, even if others are still on the
				// button; OnTriggerStay sets it back, and switches the target on again, on the next
				// physics step.
				bContact = false;
			}
			// For toggle buttons bContact stays true, so leaving sends true again.
			ContactSendMessage();
		}
	}

	// И на каждый фрейм проверяем кнопку
	private void OnTriggerStay( Collider collider ) {
		// Если кнопка выключена, то не активируем
		if( !bEnable )
			return;
		

		// Если прикоснулись игроком или 'разрушительным объектом' (бочка и т.п.), то активируем выбраный объект
		if( collider.CompareTag("Player") || collider.CompareTag("HeavyItem") ) {
			// Или активируем меняя состояние на прикоснулись
			if(bNeedHold && !bContact) {
				// Restores contact after another tagged object has left, and with it the target.
				bContact = true;
				ContactSendMessage();
			}
		}
	}
}
