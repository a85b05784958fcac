/*
 * A delayed button that, once its delay action has run, asks the game controller to join the room
 * whose name is typed in the linked input box.
 */
using UnityEngine;

public class JoinSelectedRoomButton : DelayButton {

    public Submenu roomSubmenu;
    public InputBox inputBox;

    protected override void Start()
    {
        base.Start();

    }

    protected override void ColliderTouchUpHandler(ObserverTouch touch)
    {
        base.ColliderTouchUpHandler(touch);

    }

    protected override void PostDelayAction()
    {
        base.PostDelayAction();
        JoinThisRoom();
    }

    private void JoinThisRoom()
    {
        GameController.Instance.JoinGame(inputBox.Text);
    }
}
