/*
 * Moves this object toward target at each physics step, keeping its own z and easing in rather
 * than snapping.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour
{

    public GameObject target;
    void Start()
    {
    }
    void FixedUpdate()
    {
        Vector3 targetPos = target.transform.position;
        targetPos.z = transform.position.z;
        // Each step covers 5 × fixedDeltaTime of the remaining gap, e.g. 0.1 with a 0.02 s step,
        // so a gap of 10 units shrinks to 9.
        targetPos.x = Mathf.Lerp(transform.position.x, targetPos.x, 5f * Time.fixedDeltaTime);
        targetPos.y = Mathf.Lerp(transform.position.y, targetPos.y, 5f * Time.fixedDeltaTime);
        transform.position = targetPos;
    }
}
