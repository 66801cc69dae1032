// Stand-in for the traffic asset's spawner: InitializeMe only marks its traffic started (logged).
using UnityEngine;

public class TSTrafficSpawner : MonoBehaviour
{
    public bool trafficStarted;

    public void InitializeMe()
    {
        trafficStarted = true;
        Debug.Log("traffic started");
    }
}
