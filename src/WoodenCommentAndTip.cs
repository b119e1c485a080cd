using UnityEngine;
using UnityEngine.UI;

// Комментарий или подсказка назначенные деревянным предметам
public class WoodenCommentAndTip : MonoBehaviour {

	// Ссылка на статическую переменную, чтобы можно было добавить не в конструкторе или не на старте, а при любом прикосновении к линейке с предметами
	public static WoodenCommentAndTip currentTip;

	// Показывать ли в данный момент или не показывать, комментарий или подсказку
	public bool showTip = false;

	// Richtext-компонент для отображения текста
	private Text richText;

	// Текст в который сохраняем описание предмета
	private string strDescription = "Description NOT here";
	public string GetText() {
		return strDescription;
	}
	
	// И сохраняем текст из richText-компонента
	public void Awake() {
		richText = GetComponentInChildren<Text>();
		// Saves the child Text contents once on Awake; later edits to that Text are not picked up
		// by GetText.
		strDescription = richText.text;
	}
	
	// Устанавливаем, что теперь будем отображать Richtext-компоненты о текущей подсказке
	public void OnTriggerStay(Collider collider) {
		if( collider.CompareTag( "Player" ) ) {
			showTip = true;
			// When several objects overlap, the most recent OnTriggerStay decides; with
			// overlapping triggers this can switch between them from frame to frame.
			currentTip = this;
		}
	}

	// Удаляем ссылку если ушли от текущего объекта
	public void OnTriggerExit(Collider collider) {
		if( collider.CompareTag( "Player" ) ) {
			showTip = false;
			// Leaving any tip object clears the shared reference, even when a different object is
			// the current one.
			currentTip = null;
		}
	}
}
