using UnityEngine;
using UnityEngine.UI;

// Класс для отображения текста о том или ином деревянном элементе (подсказка и комментарий) в одном месте
public class WoodenTipDisplayer : MonoBehaviour {

	// Панель для показа текста, хоть панель и сам Richtext-компонент находяться у той же самой панели где и этот класс-компонент, но можно вынести и в другое место
	public GameObject panelTip;

	void Update () {
		// Если есть ссылка на элемент обработки и панель, то управляем и отображаем панель с текстом в зависимости от ближайшего деревянного предмета
		if( WoodenCommentAndTip.currentTip != null ) {
			if( panelTip != null ) {
				// Включить/отключить панель в зависимости от состояния
				panelTip.SetActive( WoodenCommentAndTip.currentTip.showTip );
				// Проставить текст о состоянии
				Text rt = panelTip.GetComponentInChildren<Text>();
				rt.text = WoodenCommentAndTip.currentTip.GetText();
			}
		} else {
			// Если не находимся в месте где есть деревянный объект - отключить панель (если конечно она есть)
			if( panelTip != null ) {
				panelTip.SetActive( false );
			}
		}
	}
}
