/*
 * Marks a parking spot as reached: the first Player-tagged entry colors parkingSprite green,
 * reports one hurdle to the parent's LevelR, and deletes this script so later entries do nothing.
 */
using UnityEngine;

public class parkingpointR : MonoBehaviour {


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
			parentLevelManager.GetComponent<LevelR> ().levelCompleteFunc (1);
			Destroy (gameObject.GetComponent<parkingpointR> ());

		}

	}





	
}
