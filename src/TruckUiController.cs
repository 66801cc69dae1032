/*
 * Applies the player's audio and steering preferences to the truck and handles the in-game buttons
 * that change them. Start reads the sound and music flags from PlayerPrefs to set the siren, the
 * background music and the car sound limits. It then applies the stored steering mode. The
 * steering button cycles through three modes and saves each choice under vehicleController before
 * reapplying it to the RCCCarControllerV2 on this object. The choice persists in PlayerPrefs,
 * where the truck controllers read the same key.
 */
using UnityEngine;
using UnityEngine.UI;

public class TruckUiController : MonoBehaviour
{
  private const string vehicleController = "vehicleController";
  private const string soundPrefs = "soundPreferences";
  private const string musicPrefs = "musicPreferences";
  public GameObject backgroundAudioGameObject;
  public GameObject TruckSirenGameObject;
  private AudioSource truckSirenAudioSource;
  private AudioSource backgroundMusicAudioSource;
  /// <summary>
  /// Tracks whether the siren is audible and is kept in step with the siren source's mute flag.
  /// </summary>
  private bool sirenIsOn = false;
  public GameObject tiltButton;
  public GameObject moveButton;
  public GameObject steeringButton;
  public GameObject levelController;

  private void Start()
  {
    this.backgroundMusicAudioSource = this.backgroundAudioGameObject.GetComponent<AudioSource>();
    this.truckSirenAudioSource = this.TruckSirenGameObject.GetComponent<AudioSource>();
    this.sirenIsOn = false;
    // The siren starts muted and is unmuted only when sound is on (soundPreferences 0); in that
    // case it is also turned on straight away.
    this.truckSirenAudioSource.mute = true;
    if (PlayerPrefs.GetInt(soundPrefs) == 0)
    {
      this.truckSirenAudioSource.mute = false;
      this.sirenIsOn = true;
      this.carsoundOn();
    }
    else
      this.carsound();
    // musicPreferences uses the same convention: 0 plays the background music and anything else
    // mutes it.
    if (PlayerPrefs.GetInt(musicPrefs) == 0)
      this.backgroundMusicAudioSource.mute = false;
    else
      this.backgroundMusicAudioSource.mute = true;
    this.TruckControlls();
  }

  /// <summary>
  /// Each click hides the pressed button and shows the next one. Tilt sets mode 0 (steering wheel)
  /// and shows handle, handle sets 2 (no steering input) and shows move, and move sets 1
  /// (accelerometer) and shows Tilt. Button names other than these three change nothing.
  /// </summary>
  public void controllerButtonClick(Button B)
  {
    switch (B.name)
    {
      case "Tilt":
        this.tiltButton.SetActive(false);
        this.steeringButton.SetActive(true);
        PlayerPrefs.SetInt(vehicleController, 0);
        this.TruckControlls();
        break;
      case "handle":
        this.steeringButton.SetActive(false);
        this.moveButton.SetActive(true);
        PlayerPrefs.SetInt(vehicleController, 2);
        this.TruckControlls();
        break;
      case "move":
        this.moveButton.SetActive(false);
        this.tiltButton.SetActive(true);
        PlayerPrefs.SetInt(vehicleController, 1);
        this.TruckControlls();
        break;
    }
  }

  /// <summary>
  /// Same mapping as the truck scripts: 0 wheel, 1 accelerometer, 2 neither, any other value leaves
  /// both flags unchanged.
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

  private void Update()
  {
  }

  /// <summary>
  /// With sound off the button does nothing, so the siren stays muted as Start left it.
  /// </summary>
  public void SirenButtonClick()
  {
    if (PlayerPrefs.GetInt(soundPrefs) == 0)
    {
      if (this.sirenIsOn)
      {
        this.sirenIsOn = false;
        this.truckSirenAudioSource.mute = true;
      }
      else
      {
        this.truckSirenAudioSource.mute = false;
        this.sirenIsOn = true;
      }
    }
  }
}
