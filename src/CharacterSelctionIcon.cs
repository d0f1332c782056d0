/*
 * Menu icon for a save slot. Hovering sets the animator's Mouse flag and shows the tooltip.
 * Clicking copies this icon's name and save-file ID into the player, activates the player object,
 * starts the game through mCam with that ID, and hides the parent menu.
 */
using UnityEngine;

public class CharacterSelctionIcon : SelectionIcon
{
    // Player variables
    public PlayerController player;
    public GameObject Tooltip;
    public string playerName = string.Empty;

    void Start()
    {
        SelectionIconInitialization();
    }
    void Update()
    {
    }
    void OnMouseOver()
    {
        anim.SetBool("Mouse", true);
        Tooltip.SetActive(true);
    }
    void OnMouseExit()
    {
        anim.SetBool("Mouse", false);
        Tooltip.SetActive(false);
    }
    void OnMouseDown()
    {
        player.playerName = playerName;
        player.saveFileID = savefileID;
        this.player.gameObject.SetActive(true);
        mCam.ActivateGame(true, savefileID);
        parentMenu.SetActive(false);
    }
}
