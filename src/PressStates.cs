/*
 * Makes a UI element act as a hold button. From pointer down until pointer up, it calls the method
 * named in ref_FunctionName on the WaterGunBase-tagged object through SendMessage, once per frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PressStates : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
   public string ref_FunctionName;
  public GameObject ref_Class;
  private bool check = false;
  
  private void Start()
  {
    ref_Class = GameObject.FindGameObjectWithTag("WaterGunBase");
  }

  public void OnPointerDown(PointerEventData eventData)
  {
    check = true;
  }

  public void OnPointerUp(PointerEventData eventData)
  {
    check = false;
  }

  private void Update()
  {
        if (check)
        {
      ref_Class.SendMessage("" + ref_FunctionName);
    }
  }
}
