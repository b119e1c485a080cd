/*
 * Swims an object back and forth between its starting point and target at speed units per second
 * while it bobs on a sine wave. On getting within one unit of target, it moves target to the old
 * start, takes target's old position as the new start, and turns to face the other way. Height is
 * set every frame to beginPos.y plus the wave, so maxYShiftMul 4 swings it up to 4 above and
 * below.
 */
using UnityEngine;

public class RoboFishBrain : MonoBehaviour {

    public Transform target;
    public float timeSinMult = 0.5f;
    public float maxYShiftMul = 4;

    Vector3 beginPos;
    public float speed = 4;

	void Awake () {
        beginPos = transform.position;
    }
	
	void Update () {
        
        float maxYShift = Mathf.Sin(Time.time * timeSinMult) * maxYShiftMul;

        if (target)
        {
            Vector3 difference = target.position - transform.position;
            transform.position = transform.position + difference.normalized * Time.deltaTime * speed;
            transform.LookAt(target, Vector3.up);

            if (difference.sqrMagnitude < 1)
            {
                Vector3 newBegin = target.position;
                target.position = beginPos;
                beginPos = newBegin;
                transform.forward = -transform.forward;
            }
        }

        Vector3 p = transform.position;
        p.y = beginPos.y + maxYShift;
        transform.position = p;
    }
}
