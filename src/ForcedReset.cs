using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

// Forced Reset reloads the current level when the reset button is pressed.


[RequireComponent(typeof (GUITexture))]
public class ForcedReset : MonoBehaviour
{
    private void Update()
    {
        if (CrossPlatformInputManager.GetButtonDown("ResetObject"))
        {
            // Reloads the scene by its name, so the current level restarts from its initial state.
            Application.LoadLevelAsync(Application.loadedLevelName);
        }
    }
}
