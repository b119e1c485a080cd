using UnityEngine;

[System.Flags]
public enum ItemFlag: int              {
	/// <summary>
	/// USABLE begins at 2, so bit value 1 is not used by any flag.
	/// </summary>
	NULL = 0,
	USABLE = 2,							// Предмет используемый и его нельзя добавить просто так (например, ключ)
	COLLECTABLE = 4,					// Предмет коллекционируемый, как монетки
	IGNORE_WEIGHT = 8,					// Предмет игнорируется при расчёте веса, например, монетка
	/// <summary>
	/// Does not include IGNORE_WEIGHT.
	/// </summary>
	FULL = USABLE|COLLECTABLE,			// Обобщающий флаг для ключей и монет
}

// Предмет в мире, на который можно наступить, и он будет жить и может двигаться 
public class WorldItem : MonoBehaviour {
	public GameObject itemObject;	// Объект для поворотов и оживляжа из мира
	public float itemRotateSpeed;
	public float itemWavePower;
	public float itemWaveSpeed;
	public string itemCodeName;
	
	private Inventory inventory;	// Чтобы положить его в инвентарь игрока (если возможно по типу, весу и т.п.)
	
	// Проигрываем анимации
	void Update()
	{
		if( itemObject != null ) {
			// Проверяем, нужно ли вращать
			if(itemRotateSpeed != 0.0f) {
				itemObject.transform.Rotate(0,itemRotateSpeed*Time.deltaTime,0);
			}
			// Покачивание вверх и вниз
			if( itemWavePower != 0.0f ) {
				// Adds the sine to position each frame rather than setting the position, so the
				// bob has an amplitude of roughly power/speed around a centre, and a frame rate
				// spike can make it drift.
				itemObject.transform.Translate(0,Mathf.Sin(Time.time*itemWaveSpeed)*itemWavePower*Time.deltaTime,0);
			}
		}
	}

	private void OnTriggerStay( Collider collider ) {
	}
	
	// Пытаемся поднять предмет, если получается, то выключаем объект
	void OnTriggerEnter ( Collider collider )
	{
		// Если это игрок (есть инвентарь), то начинаем проверку
		inventory = collider.GetComponent<Inventory>();
		// The item is looked up by name on every enter, for any collider; -1 means the name is
		// unknown, and then nothing is picked up.
		int itemIndex = ItemMaster.instance.GetItemByName( itemCodeName );
		// Если всё ввели правильно
		if( inventory != null && itemIndex != -1 )
		{
			// Пытаемся добавить предмет, и если получилось, выключаем объект
			if( inventory.AddItem( itemIndex ) ) {
				// When AddItem refuses, the item stays, and a new attempt needs a fresh trigger
				// enter.
				gameObject.SetActive( false );
			}
		}
	}

	// Выходим из области предмета
	private void OnTriggerExit( Collider collider ) {
		inventory = null;
	}
}
