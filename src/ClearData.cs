/*
 * Blanks a save slot's on-screen details when clicked. Start finds the name, class and location
 * texts among the parent's children by tag, and OnMouseDown overwrites them.
 */
using UnityEngine;

public class ClearData : MonoBehaviour
{
    private GUIText playerName;
    private GUIText playerClass;
    private GUIText playerLocation;

    // Use this for initialization
    void Start()
    {
        // If several texts share a tag, the last one found wins; a tag with no match leaves its
        // field null.
        GUIText[] allGUITexts = transform.parent.GetComponentsInChildren<GUIText>();
        foreach (GUIText gTexts in allGUITexts)
        {
            if (gTexts.gameObject.CompareTag("PlayerNameText"))
            {
                playerName = gTexts;
            }
            if (gTexts.gameObject.CompareTag("ClassNameText"))
            {
                playerClass = gTexts;
            }
            if (gTexts.gameObject.CompareTag("LocationNameText"))
            {
                playerLocation = gTexts;
            }

        }
    }

    // Update is called once per frame
    void Update()
    { 

    }

    public void OnMouseDown()
    {
        playerName.text = "empty save file";
        playerClass.text = string.Empty;
        playerLocation.text = string.Empty;
    }
}
