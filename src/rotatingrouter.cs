using UnityEngine;

public class rotatingrouter : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// Spins 5000 degrees per second about local Y, independent of frame rate.
		transform.Rotate(Vector3.up*Time.deltaTime*5000);
	}
}
