/*
 * Tracks an enemy's remaining hits. Each Damage call removes one, and at zero or below Update sets
 * the death animation flag and destroys the object after three seconds.
 */
using UnityEngine;

public class EnemyControl : MonoBehaviour {
    public Animator anim;
    public Transform moveTarget;
    public int health = 3;

    void Start ()
    {
	
	}
	
	void Update ()
    {
        if (health <= 0)
        {
            anim.SetBool("bDie", true);
            Destroy(gameObject, 3);
        }
	
	}

    public void Damage()
    {
        health--;
    }
}
