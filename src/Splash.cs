using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour {
	void Start () {
		// Keeps the splash up for one second, then loads mainmenu.
		Invoke ("loadMainMenu", 1.0f);
	}	
	// Update is called once per frame
	void Update () {
		
	}
	void loadMainMenu()
	{
		SceneManager.LoadScene ("mainmenu");
	}
}
