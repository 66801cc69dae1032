/*
 * Moves one shared main camera, the fire hose and the touch canvas between truck and helicopter
 * play. heliCopterstartingFunction and truckStartingFunction each hide the other vehicle's
 * buttons. The two hose-button handlers share hoseView, which flips between 0 (follow view) and 1
 * (hose view). In hose view the camera is parented to a hose point, and the hose and touch canvas
 * are shown.
 */
using UnityEngine;

public class RealisticCityController : MonoBehaviour { // on Extinguisher rc level this script controlling
    public GameObject[] truckButtons;    // when the player is control the truck , the helicopter control buttons are disable...
    public GameObject[] heliCopterButtons;
    public GameObject HeliCopterSpawner;
    public GameObject TruckSpawner;
    public GameObject helicopterGameObject;

    public GameObject fireTruckWaterHosePosition;
    public GameObject heliCopterWaterHosePosition;

    public GameObject heliCopterMainCameraParent;
    public GameObject heliCopterMainCameraFollowingPosition;
    public GameObject mainCamera;
    public GameObject FireHose;
    public GameObject TouchCanvas;
	int hoseView;

	void Start () 
	{
        mainCamera.GetComponent<RCCCarCamera>().enabled = true;
        Invoke("gettingWaterHosePosition", 0.5f);
	}
    void gettingWaterHosePosition()
    {
        // Until this runs half a second after Start, the truck hose position keeps its inspector
        // value.
        fireTruckWaterHosePosition = GameObject.FindGameObjectWithTag("WHB");
    }
    public void heliCopterstartingFunction ()  
    {
        HeliCopterSpawner.SetActive(true);
        mainCamera.SetActive(true);

        for(int a=0;a<truckButtons.Length;a++)
        {
            truckButtons[a].SetActive(false);
        }
        TouchCanvas.SetActive(false);
        FireHose.SetActive(false);
        mainCamera.GetComponent<RCCCarCamera>().enabled = false;
        mainCamera.transform.parent = heliCopterMainCameraParent.transform;
        mainCamera.transform.position = heliCopterMainCameraFollowingPosition.transform.position;
        mainCamera.transform.rotation = heliCopterMainCameraFollowingPosition.transform.rotation;

        // Resetting hoseView to 0 makes the first helicopter hose click enter hose view.
        hoseView = 0;
    }
    public void truckStartingFunction ()
    {
       mainCamera.SetActive(true);
        for (int a = 0; a < heliCopterButtons.Length; a++)
        {
            heliCopterButtons[a].SetActive(false);
        }
    }
  public void TruckFireHosebuttonClick()
    {
		if (hoseView == 0) {
            mainCamera.GetComponent<RCCCarCamera>().enabled = false;
            // Parenting keeps the camera on the hose point while the truck moves. Only the
            // position is copied, so the camera keeps its current rotation.
            mainCamera.transform.parent = fireTruckWaterHosePosition.transform;
            mainCamera.transform.position = fireTruckWaterHosePosition.transform.position;
            FireHose.SetActive(true);
            TouchCanvas.SetActive(true);
            hoseView = 1;
		}
		else
		{
            TouchCanvas.SetActive(false);
            FireHose.SetActive(false);
            mainCamera.GetComponent<RCCCarCamera>().enabled = true;
            // Detaching the camera hands it back to RCCCarCamera, which was re-enabled just above.
            mainCamera.transform.parent = null;
            hoseView = 0;
        }
    }

    public void HeliCopterFireHosebuttonClick()
    {
        if (hoseView == 0)
        {
            // A kinematic Rigidbody stops physics from moving the helicopter while the hose is
            // aimed.
            helicopterGameObject.GetComponent<Rigidbody>().isKinematic = true;
            mainCamera.GetComponent<RCCCarCamera>().enabled = false;
            mainCamera.transform.parent = heliCopterWaterHosePosition.transform;
            mainCamera.transform.position = heliCopterWaterHosePosition.transform.position;
            FireHose.SetActive(true);
            TouchCanvas.SetActive(true);
            hoseView = 1;
        }
        else
        {
            TouchCanvas.SetActive(false);
            FireHose.SetActive(false);
            helicopterGameObject.GetComponent<Rigidbody>().isKinematic = false;
            // Unlike the truck path, RCCCarCamera stays off here. The camera is reattached to the
            // helicopter follow point at its position and rotation.
            mainCamera.GetComponent<RCCCarCamera>().enabled = false;
            mainCamera.transform.parent = heliCopterMainCameraParent.transform;
            mainCamera.transform.position = heliCopterMainCameraFollowingPosition.transform.position;
            mainCamera.transform.rotation = heliCopterMainCameraFollowingPosition.transform.rotation;
            hoseView = 0;
        }
    }
}
