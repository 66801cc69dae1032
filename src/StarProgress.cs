/*
 * Activates the first starData stars, last first; starData must not exceed ref_Stars.Length.
 */
using UnityEngine;

public class StarProgress : MonoBehaviour
{
  public GameObject[] ref_Stars;

  public void ShowStars(int starData)
  {
    for (int index = starData; index > 0; --index)
    {
      --starData;
      this.ref_Stars[starData].SetActive(true);
    }
  }
}
