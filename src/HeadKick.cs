/*
 * Removes its own object two seconds after it starts.
 */
using UnityEngine;

public class HeadKick : MonoBehaviour {
	void Start () {
        Destroy(gameObject, 2f);
	}

}
