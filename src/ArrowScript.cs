using UnityEngine;

public class ArrowScript : MonoBehaviour {
    public GameObject destination;
	// Use this for initialization
	void Start () {
    // The lookup waits one second, so an object tagged AD has to exist by then. Only the first
    // tagged object is used.
    Invoke("GetDestinationGameObject",1f);
	}
	void GetDestinationGameObject(){
        destination = GameObject.FindGameObjectWithTag("AD");
    }
	// Update is called once per frame
	void Update () {
     if (destination != null)
         transform.LookAt(destination.transform);
	}
}
