using UnityEngine;

public class BodyKick : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Removes the kick object 2 seconds after Start, whether or not it hit anything.
        Destroy(this.gameObject, 2);
    }
}
