using UnityEngine;

public class mapCameraMovement : MonoBehaviour {
	public GameObject player;
	bool PPG;
	// Use this for initialization
	void Start () {
		// The Player is looked up after 1 s; until then the camera stays put.
		Invoke ("getPlayerPosition", 1f);
	}

	void getPlayerPosition(){
		PPG = true;
		player = GameObject.FindGameObjectWithTag ("Player");
} 
	// Update is called once per frame
	void Update () {
		if (PPG) {
			transform.position=new Vector3(player.transform.position.x,343.6f,player.transform.position.z);
		}
	}
}
