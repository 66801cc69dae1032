/*
 * When a Player-tagged collider enters this trigger, spawns blastParticles, launches that player
 * straight up, then pushes every rigidbody within radius away from this object and schedules its
 * own removal after destroyme seconds.
 */
using UnityEngine;

public class Blast : MonoBehaviour {

	public GameObject blastParticles;

	public float destroyme;
	public float radius;
	public float power;
	public float upForce;

	private GameObject Bomb;

	// Use this for initialization
	void Start () {
		Bomb = this.gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter(Collider C){

		if (C.gameObject.tag == "Player") {
			Instantiate (blastParticles, transform.position, Quaternion.identity);
			C.gameObject.GetComponent<Rigidbody> ().AddForce (Vector3.up * 8000f,ForceMode.Impulse);

			detonateBomb ();
			Debug.Log ("blast");
		}
			
	}


	void detonateBomb(){

		Vector3 explosionPos = transform.position;
		Collider[] colliders = Physics.OverlapSphere (explosionPos, radius);
		foreach (Collider hit in colliders) {
			Rigidbody rb = hit.GetComponent<Rigidbody> ();
			if (rb != null) {
								
				// upForce lifts the apparent explosion point so each push gains an upward part,
				// and the force fades with distance out to radius; colliders without a Rigidbody
				// are skipped.
				rb.AddExplosionForce(power,explosionPos , radius , upForce);
				Debug.Log (rb.gameObject.name);
				Invoke("DestroyMe",destroyme);




			}
		}






	}


	void DestroyMe(){

		Destroy(this.gameObject);


	}



}
