using UnityEngine;
using UnityEngine.EventSystems;


//This Script Controls Helicopter Buttons actions.
public class HelicopterButtonsControl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	//Reference Class
	public GameObject ref_Class;

	//Reference function
	public string ref_FunctionName;

	bool check = false;
	string buttonName;


	// Use this for initialization
	void Start () {
      buttonName = gameObject.name;
	}

	//When we click on button
	public void OnPointerDown(PointerEventData eventData)
	{
		check = true;
	}

	//When we Release button
	public void OnPointerUp(PointerEventData eventData)
	{
		check = false;
	}

	// Update is called once per frame
	void Update () {
		if(check){
			// While the button is held, the named function is sent to ref_Class every frame, not
			// once per press.
			ref_Class.SendMessage (""+ref_FunctionName);
		}
	}
}
