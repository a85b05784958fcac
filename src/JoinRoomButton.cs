/*
 * A delayed button that, after its delay, asks the game controller to join the room named by its
 * linked game element. Its animation is set to frame 0 on start.
 */
using UnityEngine;

public class JoinRoomButton : DelayButton {

    public Submenu roomSubmenu;
    public GameElement gameElement;

    private bool wasPressed;

    protected override void Start()
    {
        base.Start();

        collider.animation2D.InitAnimationMesh();
        collider.animation2D.SetFrame(0);

        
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
        // The room name is read back from the element's title text, so the join uses exactly the
        // name the element displays.
        GameController.Instance.JoinGame(gameElement.RoomName);
    }
}
