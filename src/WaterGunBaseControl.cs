/*
 * Aims the water gun and controls its spray. Each frame, drags on the right half of the screen
 * turn this base around its vertical axis. The spray runs only if DropWaterOn was called since the
 * previous check. up and down tilt the child waterGun at 25 degrees per second of per-frame calls,
 * within a fixed pitch range.
 */
using UnityEngine;

public class WaterGunBaseControl : MonoBehaviour
{
  private const string soundPrefs = "soundPreferences";
  public float GunRotationSpeed = 0.2f;
  private Vector2 startPosition;
  private float movedPositionX;
  private float movedPositionY;
  private Vector3 stationaryPosition;
  public GameObject waterGun;
  private const string levelNo = "levelToLoad";
  public GameObject mainController;
  private Rect touchScreenPart;
  public GameObject waterParticles;
  private bool waterEmition;
  private AudioSource watergunAudioSource;

  private void Start()
  {
    this.watergunAudioSource = this.gameObject.GetComponent<AudioSource>();
    this.mainController = GameObject.Find("MainController");
    // Covers the right half of the screen, from x = width / 2 to the right edge, at full height.
    this.touchScreenPart = new Rect(Screen.width / 2, 0.0f, Screen.width / 2, Screen.height);
  }

  private void Update()
  {
    this.TouchRotation();
    this.EmitWaterFunction();
  }

  public void up()
  {
    float x = this.waterGun.transform.localEulerAngles.x;
    float angle = x - 25f * Time.deltaTime;
    // localEulerAngles.x is reported in 0 to 360, so upward tilt wraps from 0 to 359 and below. A
    // result between 1 and 315 has passed -45 (stored as 315) or started below horizontal, and
    // snaps to -45.
    if (angle < 315.0 && angle > 1.0)
      this.waterGun.transform.localEulerAngles = new Vector3(-45f, 0.0f, 0.0f);
    else
      this.waterGun.transform.localEulerAngles = new Vector3(angle, 0.0f, 0.0f);
  }

  public void down()
  {
    float x = this.waterGun.transform.localEulerAngles.x;
    float angle = x + 25f * Time.deltaTime;
    // Past 359, that is above -1 degree, the pitch is held at -1, so down never lowers the gun to
    // horizontal.
    if (angle > 359.0)
      this.waterGun.transform.localEulerAngles = new Vector3(-1f, 0.0f, 0.0f);
    else
      this.waterGun.transform.localEulerAngles = new Vector3(angle, 0.0f, 0.0f);
  }

  public void DropWaterOn() => this.waterEmition = true;

  private void EmitWaterFunction()
  {
    if (this.waterEmition)
    {
      this.waterParticles.GetComponent<EllipsoidParticleEmitter>().emit = true;
      if (PlayerPrefs.GetInt(soundPrefs) == 0)
        this.watergunAudioSource.mute = false;
    }
    else
    {
      this.watergunAudioSource.mute = true;
      this.waterParticles.GetComponent<EllipsoidParticleEmitter>().emit = false;
    }
    // Cleared every frame, so the spray and its sound stop on the first check after DropWaterOn is
    // no longer called.
    this.waterEmition = false;
  }

  private void TouchRotation()
  {
    foreach (Touch touch in Input.touches)
    {
      if (this.touchScreenPart.Contains(touch.position))
      {
        switch (touch.phase)
        {
          case TouchPhase.Began:
            this.startPosition = touch.position;
            break;
          case TouchPhase.Moved:
            // startPosition is not updated while moving, so each frame turns 0.01 degrees per
            // pixel of offset from the last start point. A drag held 100 px to the right turns the
            // base 1 degree per frame until the finger stops or lifts.
            this.movedPositionX = touch.position.x - this.startPosition.x;
            this.movedPositionY = touch.position.y - this.startPosition.y;
            this.gameObject.transform.Rotate(0.0f, this.movedPositionX * 0.01f, 0.0f);
            break;
          case TouchPhase.Stationary:
            this.startPosition = touch.position;
            break;
          case TouchPhase.Ended:
            this.startPosition = touch.position;
            break;
        }
      }
    }
  }
}
