using UnityEngine;

/// <summary>
/// Boat that moves backward at 5 units per second and, on hitting a Hurdle, spawns a new boat at
/// the spawn point and removes itself.
/// </summary>
public class BoatScripts : MonoBehaviour {

	public GameObject boatToInstanciate;
	public GameObject pointToInstanciate;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		transform.Translate (Vector3.forward * -Time.deltaTime*5);
		
	}

	void OnCollisionEnter(Collision C){

		if (C.gameObject.tag == "Hurdle") {

			Instantiate (boatToInstanciate,pointToInstanciate.transform.position,Quaternion.identity);
			Destroy (this.gameObject);

		}

	}



}
