/*
 * One save slot on the load menu. Start finds the highlight and the name, class and location
 * labels among its children. Update fills those labels once from the XML reader's entry at
 * savefileID and, during name entry, edits the name from typed keys. Clicking a slot with no class
 * starts name entry, and pressing Enter there passes the slot and name to the two character icons.
 * A Ninja or Warrior slot instead activates that controller, starts the game and loads the slot's
 * data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.MelsalioAssets.Scripts.Data;

public class SaveGameSelection : SelectionIcon
{
    private GUITexture highlight;
    private GUIText playerName;
    private GUIText playerClass;
    private GUIText playerLocation;

    public Collider2D[] MenuColliders;
    public CharacterSelctionIcon WarriorSelect;
    public CharacterSelctionIcon NinjaSelect;

    public WarriorController warrior;
    public NinjaController ninja;

    private Boolean init = false;

    /// <summary>
    /// Static, so every slot shares the reader set by the last Start that ran.
    /// </summary>
    protected static XMLReader xmlReader;

    private Boolean enterName = false;
    // Use this for initialization
    void Start()
    {
        xmlReader = XMLReader.Instance;
        highlight = this.gameObject.GetComponentInChildren<GUITexture>();
        // The labels are told apart by tag; if two children share a tag, the later one wins.
        GUIText[] allGUITexts = this.gameObject.GetComponentsInChildren<GUIText>();
        foreach (GUIText t in allGUITexts)
        {
            if (t.gameObject.CompareTag("PlayerNameText"))
            {
                playerName = t;
            }
            if (t.gameObject.CompareTag("ClassNameText"))
            {
                playerClass = t;
            }
            if (t.gameObject.CompareTag("LocationNameText"))
            {
                playerLocation = t;
            }
        }
        mCam = (MainCameraBehavior)UnityEngine.Object.FindObjectOfType(typeof(MainCameraBehavior));
    }

    // Update is called once per frame
    void Update()
    {
        // Runs once, after the reader's list has room, copying this slot's name, location and
        // class into the labels.
        if (!init && xmlReader.saveFileList.Capacity > 0)
        {
            String name = String.Empty;
            String location = String.Empty;
            String pClass = String.Empty;

            xmlReader.saveFileList[savefileID].TryGetValue("playername", out name);
            playerName.text = name;
            xmlReader.saveFileList[savefileID].TryGetValue("location", out location);
            playerLocation.text = location;
            xmlReader.saveFileList[savefileID].TryGetValue("playerclass", out pClass);
            playerClass.text = pClass;
            init = true;
        }

        if (enterName)
        {

            foreach (char c in Input.inputString)
            {
                // Backspace removes one character and does nothing when the name is empty.
                if (c == "\b"[0])
                {
                    if (playerName.text.Length != 0)
                    {
                        playerName.text = playerName.text.Substring(0, playerName.text.Length - 1);
                    }
                }
                else
                {
                    // Enter or Return ends entry: the slot's location value is removed,
                    // NinjaSelect's parent menu opens, both icons get this slot's ID and typed
                    // name, and this menu hides.
                    if ((c == "\n"[0]) || (c == "\r"[0]))
                    {
                        enterName = false;
                        xmlReader.saveFileList[savefileID].Remove("location");
                        NinjaSelect.parentMenu.SetActive(true);
                        NinjaSelect.savefileID = savefileID;
                        WarriorSelect.savefileID = savefileID;
                        NinjaSelect.playerName = playerName.text;
                        WarriorSelect.playerName = playerName.text;
                        parentMenu.SetActive(false);
                        // Any keys typed after Enter in the same frame are dropped.
                        break;
                    }
                    else
                    {
                        playerName.text += c;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unlike the base version, this sets only the camera, not the animator.
    /// </summary>
    protected void SelectionIconInitialization()
    {
        mCam = (MainCameraBehavior)UnityEngine.Object.FindObjectOfType(typeof(MainCameraBehavior));
    }

    /// <summary>
    /// Turns the highlight on; OnMouseExit turns it off.
    /// </summary>
    public void OnMouseOver()
    {
        mouseOverDelayTimer = 0;
        highlight.enabled = true;
    }

    public void OnMouseExit() {
        highlight.enabled = false;

    }

    public void OnMouseDown()
    {
        // MenuColliders are switched off first, so further clicks stop reaching them.
        foreach (Collider2D c in MenuColliders)
        {
            c.enabled = false;
        }

        // An empty class marks an unused slot: the name is cleared and typing begins.
        if (playerClass.text.Equals(String.Empty))
        {
            enterName = true;
            playerName.text = String.Empty;
        }
        else if (playerClass.text.Equals("Ninja"))
        {
            // The controller receives the slot ID and name before it is activated and before the
            // slot's data is loaded.
            ninja.saveFileID = savefileID;
            ninja.playerName = playerName.text; 
            ninja.gameObject.SetActive(true);
            mCam.ActivateGame(true, savefileID);
            parentMenu.SetActive(false);
            xmlReader.LoadPlayerData(savefileID);
        }
        else if (playerClass.text.Equals("Warrior"))
        {
            warrior.saveFileID = savefileID;
            warrior.playerName = playerName.text;
            warrior.gameObject.SetActive(true);
            mCam.ActivateGame(true, savefileID);
            parentMenu.SetActive(false);
            xmlReader.LoadPlayerData(savefileID);
        }
    }
}
