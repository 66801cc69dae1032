using UnityEngine;

public class SpawnerParentChanger : MonoBehaviour {


	// Use this for initialization
	void Start () {
		// Waits one second so the Player-tagged object exists; if none is found, temp is null and
		// the reparenting throws.
		Invoke ("changeParentandposition", 1.0f);
	}
	void changeParentandposition(){
		GameObject temp = GameObject.FindGameObjectWithTag ("Player");
		transform.parent = temp.transform;// This is above the truck because of smoke particles and water streaming should be inside the canvas...
		transform.position = temp.transform.position;

	}
	// Update is called once per frame
	void Update () {

	}
}
