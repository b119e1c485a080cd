/*
 * Replaces this placeholder at start with a random prefab from instanceOf, placed at the same
 * position and rotation, then removes the placeholder. With an empty array, the placeholder is
 * only removed.
 */
using UnityEngine;

public class RandObjectReplacer : MonoBehaviour
{
    public GameObject[] instanceOf;

    public void RandomInstance()
    {
        if (instanceOf.Length == 0)
            return;

        GameObject obj = instanceOf[Random.Range(0, instanceOf.Length)];
        Instantiate(obj, transform.position, transform.rotation);
    }

    // Use this for initialization
    void Start()
    {
        RandomInstance();
        DestroyObject(this.gameObject);
    }
}
