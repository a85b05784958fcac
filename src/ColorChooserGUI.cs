/*
 * Shows a color panel beside the focused UI element and sends the picked color index to that
 * element's grandparent object. ButtonColor opens the panel, or, if it is already open, closes it
 * and reopens it 0.4 seconds later at the newly focused element. ButtonColorChooser applies a
 * choice, and Update closes the panel after any touch or left click.
 */
using UnityEngine;

public class ColorChooserGUI : MonoBehaviour {


    public UIPanelManager ColorPanelManager;
    public GameObject ColorPanel;
    /// <summary>
    /// True from BringIn until Dismiss; every path that dismisses the panel clears it, so
    /// ButtonColor and Update read it to tell whether the panel is showing.
    /// </summary>
    bool colorPanelEnabled = false;
    
    Transform pendingColorButton = null;
    Transform ColorToChange = null;

    void Start() {
        
    }

    public void ButtonColor() {

        if (UIManager.FocusTransform != null) {

            if (colorPanelEnabled) {
                colorPanelEnabled = false;
                ColorPanelManager.Dismiss();
                pendingColorButton = UIManager.FocusTransform;
                Invoke("ButtonCollorDelayed", 0.4f);
            } else {
                ColorToChange = UIManager.FocusTransform;
                colorPanelEnabled = true;
                // Only x and y follow the focused element; the panel keeps its own z.
                ColorPanel.transform.position = new Vector3(UIManager.FocusTransform.position.x, UIManager.FocusTransform.position.y, ColorPanel.transform.position.z);
                ColorPanelManager.BringIn("ColorChoose");
            }
        }
    }

    private void ButtonCollorDelayed() {
        // The element may have been hidden during the 0.4-second wait, and in that case the panel
        // stays closed.
        if (pendingColorButton != null && pendingColorButton.gameObject.active == true) {
            ColorToChange = pendingColorButton;
            colorPanelEnabled = true;
            ColorPanel.transform.position = new Vector3(pendingColorButton.position.x, pendingColorButton.position.y, ColorPanel.transform.position.z);
            ColorPanelManager.BringIn("ColorChoose");
        }
    }

    public void ButtonColorChooser() {

        if (UIManager.FocusTransform != null) {

            // The pressed button's name picks the index, so Red sends 4. SendMessage calls
            // SetPlayerColor on the components of ColorToChange's grandparent, and PlayerSlotGUI
            // has a SetPlayerColor(int) method that takes this index.
            switch (UIManager.FocusTransform.name) {
                case "Blue":
                    ColorToChange.parent.parent.SendMessage("SetPlayerColor", 0);
                    break;
                case "Cyan":
                    ColorToChange.parent.parent.SendMessage("SetPlayerColor", 1);
                    break;
                case "Green":
                    ColorToChange.parent.parent.SendMessage("SetPlayerColor", 2);
                    break;
                case "Pink":
                    ColorToChange.parent.parent.SendMessage("SetPlayerColor", 3);
                    break;
                case "Red":
                    ColorToChange.parent.parent.SendMessage("SetPlayerColor", 4);
                    break;
                case "Yellow":
                    ColorToChange.parent.parent.SendMessage("SetPlayerColor", 5);
                    break;
                default:
                    Debug.Log("color not found");
                    break;
            }
            ColorPanelManager.Dismiss();
            colorPanelEnabled = false;
        }
    }

    void HideCollor() {

        if (colorPanelEnabled) {
            ColorPanelManager.Dismiss();
            colorPanelEnabled = false;
        }
    }

    void Update() {

        if (colorPanelEnabled) {

            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0)) {
                // HideCollor runs 0.01 seconds later and checks colorPanelEnabled again, so it
                // does nothing if a button handler has already closed the panel in the meantime.
                Invoke("HideCollor", 0.01f);
            }
        }
    }




}
