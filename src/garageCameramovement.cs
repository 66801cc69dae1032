using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class garageCameramovement : MonoBehaviour {

	public GameObject pointOfLooking;

	// Use this for initialization
	void Start () {	
	}

	// Update is called once per frame
	void Update () {
		// Orbits the world origin, not pointOfLooking, at 20 degrees per second, so a full turn
		// takes 18 s regardless of frame rate.
		transform.RotateAround (Vector3.zero, Vector3.up, 20 * Time.deltaTime);
	}
}
