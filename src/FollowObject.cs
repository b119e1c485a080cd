/*
 * Eases this object toward target in FixedUpdate by smoothing toward a point partway along the
 * line to it. TargetGoal reports whether the object is within 0.1 units of target.
 */
using UnityEngine;

public class FollowObject : MonoBehaviour {

    public Transform target;
    public float smooth;

    Vector3 vVelocity;
    public bool TargetGoal()
    {
        return Vector3.Distance(target.position, transform.position) < 0.1f;
    }
    void Start () {
	
	}

    void FixedUpdate()
    {
        if (target != null)
            transform.position = Vector3.SmoothDamp(transform.position, Vector3.Lerp(transform.position, target.position, Time.deltaTime * smooth), ref vVelocity, smooth * Time.deltaTime);
    }
}
