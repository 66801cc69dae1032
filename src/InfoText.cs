using UnityEngine;
using UnityEngine.UI;

public class InfoText : MonoBehaviour {

	void Start () {
		// Hides itself three seconds after its first activation. Start runs only once, so a later
		// reactivation does not hide it again.
		Invoke ("HideMe",3f);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void HideMe(){
		this.gameObject.SetActive (false);
	}
}
