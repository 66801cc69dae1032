/*
 * When a Player-tagged collider enters this trigger, turns the parking sprite green, calls
 * levelCompleteFunc(1) on the parent's LevelC, then removes this component so it counts once.
 */
using UnityEngine;

public class parkingpoint : MonoBehaviour {


	GameObject parentLevelManager;
	public GameObject parkingSprite;

	// Use this for initialization
	void Start () {
		
		parentLevelManager = transform.gameObject.transform.parent.gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter(Collider C){

		if (C.gameObject.tag == "Player") {

			parkingSprite.GetComponent<SpriteRenderer> ().color = Color.green;
			parentLevelManager.GetComponent<LevelC> ().levelCompleteFunc (1);
			Destroy (gameObject.GetComponent<parkingpoint> ());

		}

	}





	
}
