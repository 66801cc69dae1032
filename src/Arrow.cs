/*
 * Spins this object and eases it between the upArrow and downArrow positions, swapping targets
 * when it enters a trigger named "Up" or "Down".
 */
using UnityEngine;

public class Arrow : MonoBehaviour {

	public Transform upArrow;
	public Transform downArrow;

	public bool movingUp;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		
		transform.Rotate(Vector3.up * Time.deltaTime * 100);

		if (movingUp) {

			// Each frame closes a tenth of the remaining gap, so the motion slows as it nears the
			// target.
			transform.position = Vector3.Lerp (transform.position, upArrow.transform.position, 0.1f);

		} else {


			transform.position = Vector3.Lerp (transform.position, downArrow.transform.position, 0.1f);
			
		}

	}

	void OnTriggerEnter(Collider C){

		if (C.gameObject.name == "Up") {

			movingUp = false;

		}

		if (C.gameObject.name == "Down") {

			movingUp = true;

		}
	}

}
