/*
 * Base menu icon: Start finds its Animator and the main camera behaviour. Hovering toggles the
 * Animator's Mouse flag, and a click starts the game for savefileID and hides parentMenu.
 */
using System;
using UnityEngine;

public class SelectionIcon : Util
{
    protected Animator anim;

    protected MainCameraBehavior mCam;

    public  GameObject parentMenu;
    public  int mouseOverDelayTimer = 0;
    public int savefileID = 0;

    // Use this for initialization
    void Start()
    {
        anim = this.gameObject.GetComponent<Animator>();
        mCam = (MainCameraBehavior)UnityEngine.Object.FindObjectOfType(typeof(MainCameraBehavior));
    }

    // Update is called once per frame
    void Update()
    {
        // OnMouseOver resets the counter to 0. Update then counts 1, 2, 3, 4, and on the fifth
        // frame without a reset calls OnMouseExit; it keeps calling it every frame until hovering
        // resumes.
        if (mouseOverDelayTimer > 3)
        {
            OnMouseExit();
        }
        else
        {
            mouseOverDelayTimer++;
        }
    }

    /// <summary>
    /// Lets subclasses repeat Start's two lookups.
    /// </summary>
    protected void SelectionIconInitialization()
    {
        anim = this.gameObject.GetComponent<Animator>();
        mCam = (MainCameraBehavior)UnityEngine.Object.FindObjectOfType(typeof(MainCameraBehavior));
    }

    public void OnMouseOver()
    {
        anim.SetBool("Mouse", true);
        mouseOverDelayTimer = 0;
    }

    public void OnMouseExit()
    {
        anim.SetBool("Mouse", false);
    }

    public void OnMouseDown()
    {
        mCam.ActivateGame(true, savefileID);
        parentMenu.SetActive(false);
    }
}
