// Stand-in for the Realistic Car Controller asset: the car controller's fields the game's scripts
// set (steering flags, sound limits) and the chase camera, a Behaviour the scripts turn on and off.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool useAccelerometerForSteer;
    public bool steeringWheelControl;
    public float maxBrakeSoundVolume, maxCrashSoundVolume, maxEngineSoundPitch, maxEngineSoundVolume;
    public float maxGearShiftingSoundVolume, maxWindSoundVolume, minEngineSoundPitch, minEngineSoundVolume;
    public float maxSkidSoundVolume;
}

public class RCCCarCamera : MonoBehaviour { }
