using UnityEngine;

public class ITSSpawnerChild : MonoBehaviour {
	GameObject player;
	void Start () {
		// After five seconds, this object is reparented under the object tagged Player, so it
		// follows the player.
		Invoke ("startme",5f);
	}
	void startme(){
        //steup parent based on player tag
		player = GameObject.FindGameObjectWithTag ("Player");
		transform.parent = player.transform;
	}

	// Update is called once per frame
	void Update () {
		
	}
}
