using UnityEngine;

// Класс для посылки сигнала, активации по нажатию кнопки
public class ButtonActivable : MonoBehaviour {

	// Главная процедура для активации скрипта, можно и переопределить в наследуемом
	public virtual void ActiviteByButton(bool active) {
	}
}
