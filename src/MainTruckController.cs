/*
 * Sets up the truck for a level and tracks the damage it takes. Start finds the tagged health bar
 * and main controller and applies the PlayerPrefs sound and steering settings to the
 * RCCCarControllerV2 on this object. It also schedules a lookup of the level controller after one
 * second and a health save every three seconds. Hurdle hits drain the bar's fillAmount; once the
 * bar is empty they ask MainController to show the failed dialogue. Named trigger markers are
 * destroyed and reported to LevelC by code, and fillAmount is the state shared by the damage
 * handlers and the periodic save.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainTruckController : MonoBehaviour
{
  private const string vehicleController = "vehicleController";
  private const string soundPrefs = "soundPreferences";
  public GameObject mainController;
  public Image healthBar;
  private const string remainingHealth = "REMAININGHEALTH";
  /// <summary>
  /// Percentage of the bar already lost, as a float; finalhealth holds the same value truncated
  /// toward zero.
  /// </summary>
  public float calculatingHealth;
  public int finalhealth;
  public GameObject levelController;

  private void Start()
  {
    this.mainController = GameObject.FindWithTag("mainController");
    this.healthBar = GameObject.FindWithTag("HealthBar").GetComponent<Image>();
    // First runs three seconds in and then every three seconds, so the stored value can lag a hit
    // by up to three seconds.
    this.InvokeRepeating("calculatingHealthfunc", 3f, 3f);
    // levelController stays null until this fires one second after Start, and the named-trigger
    // branches in OnTriggerEnter dereference it.
    this.Invoke("getLevelControllerGameObject", 1f);
    // A stored 0, which is also what GetInt returns for a key never saved, means sound on; any
    // other value mutes the car.
    if (PlayerPrefs.GetInt(soundPrefs) == 0)
      this.carsoundOn();
    else
      this.carsound();
    this.TruckControlls();
  }

  private void getLevelControllerGameObject() => this.levelController = GameObject.FindGameObjectWithTag("LLG");

  private void Update()
  {
  }

  /// <summary>
  /// Maps the stored steering mode onto the car controller: 0 uses the on-screen steering wheel, 1
  /// the accelerometer, 2 neither. Any other value leaves both flags as they were.
  /// </summary>
  private void TruckControlls()
  {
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
  /// Sets audible limits for the brake, crash, engine, gear, wind and skid sounds; carsound sets
  /// the same nine fields to zero.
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
  /// A solid hit with a Hurdle-tagged object removes 0.05 of the bar. Image keeps fillAmount within
  /// 0 to 1, so once the bar is empty every further hit requests the failed dialogue again.
  /// </summary>
  private void OnCollisionEnter(Collision C)
  {
    if (C.gameObject.tag != "Hurdle")
      return;
    this.healthBar.fillAmount -= 0.05f;
    if (this.healthBar.fillAmount > 0)
      return;
    this.mainController.GetComponent<MainController>().showLevelFailedDialogue();
  }

  /// <summary>
  /// Each check is a separate if, so one collider can match both the tag and a name. Named markers
  /// are destroyed and then report their code to LevelC with a second argument of 1.
  /// </summary>
  private void OnTriggerEnter(Collider C)
  {
    if (C.gameObject.tag == "Hurdle")
    {
      this.healthBar.fillAmount -= 0.05f;
      if (this.healthBar.fillAmount <= 0)
        this.mainController.GetComponent<MainController>().showLevelFailedDialogue();
    }
    if (C.gameObject.name == "minewarning")
    {
      Object.Destroy(C.gameObject);
      this.levelController.GetComponent<LevelC>().sendMessageToBrefing(6568, 1);
    }
    if (C.gameObject.name == "conehit")
    {
      Object.Destroy(C.gameObject);
      this.levelController.GetComponent<LevelC>().sendMessageToBrefing(6567, 1);
    }
    if (C.gameObject.name == "smess")
    {
      Object.Destroy(C.gameObject);
      this.levelController.GetComponent<LevelC>().sendMessageToBrefing(6566, 1);
    }
    if (C.gameObject.name != "changecamera")
      return;
    Object.Destroy(C.gameObject);
    this.levelController.GetComponent<LevelC>().sendMessageToBrefing(6569, 1);
  }

  /// <summary>
  /// Stores the share of the bar lost, in whole percent: a fill of 0.5 gives (1 - 0.5) * 100 = 50
  /// under REMAININGHEALTH, and the int cast truncates, so 49.99 would store 49.
  /// </summary>
  private void calculatingHealthfunc()
  {
    this.calculatingHealth = 1f - this.healthBar.fillAmount;
    this.calculatingHealth *= 100f;
    this.finalhealth = (int) this.calculatingHealth;
    PlayerPrefs.SetInt(remainingHealth, this.finalhealth);
  }
}
