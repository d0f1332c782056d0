using System;
using UnityEngine;


public class MouseControl : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Hover and click are found by a 2D point test under the mouse, not by Unity's mouse
        // events, so colliders need the "MenuButton" tag and an OnMouseOver/OnMouseDown handler.
        Vector3 mousePos = this.camera.ScreenToWorldPoint(Input.mousePosition);
        Collider2D[] objectsUnderMouse = Physics2D.OverlapPointAll(new Vector2(mousePos.x, mousePos.y));
        foreach (Collider2D c in objectsUnderMouse)
        {
            if (c.gameObject.tag.Equals("MenuButton"))
            {
                c.gameObject.SendMessage("OnMouseOver");
            }
        }
        // Every tagged collider under the cursor receives the click, not just the topmost.
        if (Input.GetMouseButtonDown(0))
        {
            mousePos = this.camera.ScreenToWorldPoint(Input.mousePosition);
            objectsUnderMouse = Physics2D.OverlapPointAll(new Vector2(mousePos.x, mousePos.y));
            foreach (Collider2D c in objectsUnderMouse)
            {
                if (c.gameObject.tag.Equals("MenuButton"))
                {
                    c.gameObject.SendMessage("OnMouseDown");
                }
            }
        }
    }
}
