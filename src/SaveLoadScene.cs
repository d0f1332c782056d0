/*
 * Draws the loaded scene's index and a button that loads sceneToLoad; both numbers are shown plus
 * one, so scenes count from one.
 */
using UnityEngine;

public class SaveLoadScene : MonoBehaviour
{
    public int sceneToLoad = 0;

    void OnGUI()
    {
        // The label starts 30 pixels left of centre and 80 above the bottom edge.
        GUI.Label(new Rect((Screen.width / 2) - 30, Screen.height - 80, 100, 30), "Current Scene: " + (Application.loadedLevel + 1));
        if (GUI.Button(new Rect((Screen.width / 2) - 50, Screen.height - 30, 100, 40), "Load Scene " + (sceneToLoad + 1)))
        {
            Application.LoadLevel(sceneToLoad);
        }
    }
}
