using UnityEngine;

// Некоторая реакция на шипы. Если игрок может ходить по шипам, то коллайдер отключается. В обратном случае нет
public class Thorn : MonoBehaviour {

	// Ссылка на объект с коллайдером, чтобы можно было включать / отключать
	public GameObject childCollider;

	// Start is called before the first frame update
	void Start () {
		
	}
	
	// Проверка на наличие способности хождения по шипам
	void PlayerPowerUpTest( Collider coll ) {
		// Only the player toggles the blocking collider, and that happens only while it is inside
		// this trigger; the collider keeps its last state after the player leaves.
		if( coll.CompareTag("Player") ) {
			if( !PlayerControl.PC.canWalkOnThorn ) {
				childCollider.SetActive( true );
			} else {
				childCollider.SetActive( false );
			}
		}
	}
	
	// Реакция на прикосновение
	void OnTriggerStay( Collider coll ) {
		PlayerPowerUpTest( coll );
	}
}
