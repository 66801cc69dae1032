/*
 * Sets up a vehicle for a city level and tracks its damage. Start attaches the
 * TrafficManager-tagged object to this vehicle and finds the health bar and main controller. It
 * also schedules the level-controller lookup, the three-second health save and, after ten seconds,
 * the blinking lights. Sound and steering preferences go to the RCCCarControllerV2 except on the
 * object named HelicopterModel. Solid Hurdle hits cost 0.05 of the bar and Hurdle triggers 0.2; a
 * nearly empty bar makes RealisticCityMainController show the failed dialogue. Named trigger
 * markers are destroyed and reported to LevelR by code.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainTruckControllerR : MonoBehaviour
{
  private const string vehicleController = "vehicleController";
  private const string soundPrefs = "soundPreferences";
  public GameObject[] routerLights;
  /// <summary>
  /// Object tagged TrafficManager, made a child of this vehicle in Start so that it moves with it.
  /// </summary>
  private GameObject TrafficSpawner;
  public GameObject mainController;
  public Image healthBar;
  private const string remainingHealth = "REMAININGHEALTH";
  public float calculatingHealth;
  public int finalhealth;
  public GameObject[] lightGameObjectsToBlink;
  public GameObject levelController;

  private void Start()
  {
    this.TrafficSpawner = GameObject.FindGameObjectWithTag("TrafficManager");
    // FindGameObjectWithTag returns null when nothing carries the tag; the empty catch lets Start
    // go on to the setup below in that case.
    try
    {
      this.TrafficSpawner.transform.parent = this.gameObject.transform;
      this.TrafficSpawner.transform.position = this.gameObject.transform.position;
    }
    catch
    {
    }
    this.mainController = GameObject.FindWithTag("mainController");
    this.healthBar = GameObject.FindWithTag("HealthBar").GetComponent<Image>();
    this.InvokeRepeating("calculatingHealthfunc", 3f, 3f);
    // levelController stays null for the first second, and the named-trigger branches in
    // OnTriggerEnter dereference it.
    this.Invoke("getLevelControllerGameObject", 1f);
    // After ten seconds the animators on lightGameObjectsToBlink are switched on.
    this.Invoke("turnOnRouterLights", 10f);
    // An object named HelicopterModel skips the sound and steering setup, so it needs no
    // RCCCarControllerV2; health, collisions and triggers still apply to it.
    if (this.gameObject.name != "HelicopterModel")
    {
      if (PlayerPrefs.GetInt(soundPrefs) == 0)
        this.carsoundOn();
      else
        this.carsound();
      this.TruckControlls();
    }
  }

  private void getLevelControllerGameObject() => this.levelController = GameObject.FindGameObjectWithTag("LLG");

  private void Update()
  {
  }

  private void TruckControlls()
  {
    // Stored mode 0 selects the on-screen wheel, 1 the accelerometer and 2 neither; other values
    // leave both flags unchanged.
    if (PlayerPrefs.GetInt(vehicleController) == 0)
    {
      this.gameObject.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = false;
      this.gameObject.GetComponent<RCCCarControllerV2>().steeringWheelControl = true;
    }
    if (PlayerPrefs.GetInt(vehicleController) == 1)
    {
      this.gameObject.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = true;
      this.gameObject.GetComponent<RCCCarControllerV2>().steeringWheelControl = false;
    }
    if (PlayerPrefs.GetInt(vehicleController) != 2)
      return;
    this.gameObject.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = false;
    this.gameObject.GetComponent<RCCCarControllerV2>().steeringWheelControl = false;
  }

  /// <summary>
  /// Sets audible sound limits, used when soundPreferences is 0; carsound zeroes the same nine
  /// fields to silence the car.
  /// </summary>
  public void carsoundOn()
  {
    this.gameObject.GetComponent<RCCCarControllerV2>().maxBrakeSoundVolume = 0.2f;
    this.gameObject.GetComponent<RCCCarControllerV2>().maxCrashSoundVolume = 0.59f;
    this.gameObject.GetComponent<RCCCarControllerV2>().maxEngineSoundPitch = 1.57f;
    this.gameObject.GetComponent<RCCCarControllerV2>().maxEngineSoundVolume = 0.51f;
    this.gameObject.GetComponent<RCCCarControllerV2>().maxGearShiftingSoundVolume = 0.3f;
    this.gameObject.GetComponent<RCCCarControllerV2>().maxWindSoundVolume = 0.25f;
    this.gameObject.GetComponent<RCCCarControllerV2>().minEngineSoundPitch = 0.44f;
    this.gameObject.GetComponent<RCCCarControllerV2>().minEngineSoundVolume = 0.05f;
    this.gameObject.GetComponent<RCCCarControllerV2>().maxSkidSoundVolume = 0.2f;
  }

  public void carsound()
  {
    this.gameObject.GetComponent<RCCCarControllerV2>().maxBrakeSoundVolume = 0.0f;
    this.gameObject.GetComponent<RCCCarControllerV2>().maxCrashSoundVolume = 0.0f;
    this.gameObject.GetComponent<RCCCarControllerV2>().maxEngineSoundPitch = 0.0f;
    this.gameObject.GetComponent<RCCCarControllerV2>().maxEngineSoundVolume = 0.0f;
    this.gameObject.GetComponent<RCCCarControllerV2>().maxGearShiftingSoundVolume = 0.0f;
    this.gameObject.GetComponent<RCCCarControllerV2>().maxWindSoundVolume = 0.0f;
    this.gameObject.GetComponent<RCCCarControllerV2>().minEngineSoundPitch = 0.0f;
    this.gameObject.GetComponent<RCCCarControllerV2>().minEngineSoundVolume = 0.0f;
    this.gameObject.GetComponent<RCCCarControllerV2>().maxSkidSoundVolume = 0.0f;
  }

  /// <summary>
  /// Solid contact with a Hurdle costs 0.05 of the bar, a quarter of what a Hurdle trigger costs;
  /// failure goes through RealisticCityMainController.
  /// </summary>
  private void OnCollisionEnter(Collision C)
  {
    if (C.gameObject.tag != "Hurdle")
      return;
    this.healthBar.fillAmount -= 0.05f;
    // Float steps of 0.05 and 0.2 can leave a tiny remainder, so under 0.01 counts as empty.
    if (this.healthBar.fillAmount >= 0.01)
      return;
    this.mainController.GetComponent<RealisticCityMainController>().showLevelFailedDialogue();
  }

  /// <summary>
  /// Each entry of lightGameObjectsToBlink must carry an Animator, because GetComponent's result is
  /// used directly.
  /// </summary>
  public void turnOnRouterLights()
  {
    foreach (GameObject routerLight in this.lightGameObjectsToBlink)
      routerLight.GetComponent<Animator>().enabled = true;
  }

  private void OnTriggerEnter(Collider C)
  {
    if (C.gameObject.tag == "Hurdle")
    {
      // A Hurdle trigger costs 0.2, so from a full bar the fifth one (1.0, 0.8, 0.6, 0.4, 0.2,
      // then about 0) falls under the 0.01 threshold and fails the level.
      this.healthBar.fillAmount -= 0.2f;
      if (this.healthBar.fillAmount < 0.01)
        this.mainController.GetComponent<RealisticCityMainController>().showLevelFailedDialogue();
    }
    // Each named marker is destroyed and then reports its own code to LevelR, so a marker reports
    // once as it is removed from the scene.
    if (C.gameObject.name == "minewarning")
    {
      Object.Destroy(C.gameObject);
      this.levelController.GetComponent<LevelR>().sendMessageToBrefing(6568, 1);
    }
    if (C.gameObject.name == "conehit")
    {
      Object.Destroy(C.gameObject);
      this.levelController.GetComponent<LevelR>().sendMessageToBrefing(6567, 1);
    }
    if (C.gameObject.name != "firetutorial")
      return;
    Object.Destroy(C.gameObject);
    this.levelController.GetComponent<LevelR>().sendMessageToBrefing(6566, 1);
  }

  /// <summary>
  /// Saves the share of the bar lost in whole percent: a fill of 0.5 stores (1 - 0.5) * 100 = 50,
  /// and the int cast truncates any fraction.
  /// </summary>
  private void calculatingHealthfunc()
  {
    this.calculatingHealth = 1f - this.healthBar.fillAmount;
    this.calculatingHealth *= 100f;
    this.finalhealth = (int) this.calculatingHealth;
    PlayerPrefs.SetInt(remainingHealth, this.finalhealth);
  }
}
