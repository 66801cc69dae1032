/*
 * Shrinks a fire while water particles strike it, using the FireParticles start size as its
 * health: Update applies the shrink, updates the FHB health bar and steam emission, and once the
 * size is zero, delayed Invokes call levelCompleteFunc(1) on the parent's LevelR before hiding and
 * destroying the fire. Needs a parent with LevelR and an FHB-tagged Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fire1 : MonoBehaviour {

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

		// Resetting at the end of Update means a frame without a collision callback stops both the
		// shrink and the steam.
		waterFalling = false;

	}

	void OnParticleCollision(GameObject G){

		if (G.gameObject.tag == "Water") {
			waterFalling = true;

		}

	}

	void WaterOnFire(){

		timer += Time.deltaTime;
		// Shrink speeds up with exposure because timer is cumulative: at 30 fps after 3 s of
		// water, one frame removes 3 × 0.033 ≈ 0.1 from the start size.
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


			// Later watered frames keep queueing stopTimer after the size hits zero, so only the
			// first run reaches LevelR.
			fireExtinguished=false;
			parentLevelManager.GetComponent<LevelR> ().levelCompleteFunc (1);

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
