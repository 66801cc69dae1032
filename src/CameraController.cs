/*
 * Switches the player camera between RCCCarCamera following and a view fixed to the object tagged
 * "CP". Start schedules the lookup of the "Player" and "CP" objects. cameraButtonClick flips
 * positionCounter between 0 and 1, but only once the truck has been found. Update acts on that
 * counter every frame, and in state 1 it parents the camera to the truck.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
    public GameObject PlayerTruck;
    public GameObject playerCamera;
    public GameObject Camerapositions;

    int positionCounter;
	void Start () {
        positionCounter = 0;
        // The tagged objects are looked up after one second; a button press before that does
        // nothing.
        Invoke ("gettingCameraPosition", 1f);
    }
    void gettingCameraPosition()
    {
        PlayerTruck = GameObject.FindGameObjectWithTag("Player");
        Camerapositions = GameObject.FindGameObjectWithTag("CP");
    }
	void Update () {
        if(positionCounter == 0)
        {
            playerCamera.GetComponent<RCCCarCamera>().enabled = true;
        }
        if(positionCounter== 1)
        {
            playerCamera.GetComponent<RCCCarCamera>().enabled = false;
            // Each frame the camera closes a deltaTime×2 share of the remaining gap. At 60 fps
            // that is about 3.3%, so the camera eases toward the target instead of jumping to it.
            playerCamera.transform.position = Vector3.Lerp(playerCamera.transform.position, Camerapositions.transform.position, Time.deltaTime*2);
            playerCamera.transform.eulerAngles = Camerapositions.transform.eulerAngles;
        }
	}
    public void cameraButtonClick()
    {
        if (PlayerTruck == null)
            return;
        if(positionCounter == 0)
        {
            positionCounter = 1;
            playerCamera.transform.parent = PlayerTruck.transform;
            playerCamera.GetComponent<RCCCarCamera>().enabled = false;
        }
        else if (positionCounter == 1)
        {
            playerCamera.GetComponent<RCCCarCamera>().enabled = true;
            positionCounter = 0;
        }

    }
}
