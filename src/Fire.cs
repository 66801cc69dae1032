/*
 * Models a fire whose strength is the start size of FireParticles. Water particle hits set a flag
 * that Update consumes each frame to shrink that size, refresh the FHB health bar as current over
 * initial size, and toggle steam. At size zero, delayed calls run levelCompleteFunc(1) on the
 * parent's LevelC, then hide the particles and sprite and destroy this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fire : MonoBehaviour {

	public Image ImageToShowHealthOfFire;
	public float totalHealth;
	public float remainingHealth;
	public float currentFireHealth;
	GameObject parentLevelManager;

	public bool waterFalling;

	public float timeToExplode;
	public float timer;

	public bool fireExtinguished;

	public GameObject SteamParticles;
	public GameObject FireParticles;

	public GameObject FireSprite;

	// Use this for initialization
	void Start () {

		ImageToShowHealthOfFire = GameObject.FindGameObjectWithTag ("FHB").GetComponent <Image> ();
		ImageToShowHealthOfFire.fillAmount = 1;

		totalHealth = FireParticles.GetComponent<ParticleSystem> ().startSize;
		parentLevelManager = transform.gameObject.transform.parent.gameObject;
		waterFalling = false;
		timer = 0;
		fireExtinguished=true;

	}
	



	void calculateHealth(){

		remainingHealth = currentFireHealth / totalHealth;
		ImageToShowHealthOfFire.fillAmount = remainingHealth;

	}
	// Update is called once per frame
	void Update () {
		if(waterFalling){
			
			WaterOnFire ();
			SteamParticles.GetComponent<EllipsoidParticleEmitter> ().emit = true;

		}else{
			SteamParticles.GetComponent<EllipsoidParticleEmitter> ().emit = false;
		}

		// Clearing the flag each frame means steam and shrinking last only while particle
		// collisions keep setting it again.
		waterFalling = false;

	}

	void OnParticleCollision(GameObject G){

		if (G.gameObject.tag == "Water") {
			waterFalling = true;

		}

	}

	void WaterOnFire(){

		timer += Time.deltaTime;
		// timer holds total wet time, so the loss per frame grows: after 2 s of water at 60 fps
		// one frame removes about 2 × 0.0167 ≈ 0.033.
		FireParticles.GetComponent<ParticleSystem> ().startSize -= timer * Time.deltaTime;
		currentFireHealth = FireParticles.GetComponent<ParticleSystem> ().startSize;
		calculateHealth ();


		if (FireParticles.GetComponent<ParticleSystem> ().startSize <= 0) {
			Invoke ("stopTimer", 5);
		}

	}


	void stopTimer () {
		Invoke ("MissionComplete", 5f);
		Invoke ("MissionComplete", 6f);

		if (fireExtinguished) {


			// stopTimer is queued again on every watered frame once the size is zero, so this flag
			// lets only its first run notify LevelC.
			fireExtinguished=false;
			parentLevelManager.GetComponent<LevelC> ().levelCompleteFunc (1);

		}


	}






	void MissionComplete(){

		FireParticles.SetActive (false);
		FireSprite.SetActive (false);
		destroyMe ();

	}
		


	public void destroyMe(){

		Destroy(this.gameObject);

	}







}
