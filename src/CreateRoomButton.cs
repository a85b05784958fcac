/*
 * A delayed button whose only effect, once its delay action has run, is asking the game controller
 * to start a game.
 */
using UnityEngine;

public class CreateRoomButton : DelayButton {

	// Use this for initialization
	protected override void Start () {
        base.Start();
	}

    protected override void ColliderTouchUpHandler(ObserverTouch touch)
    {
        base.ColliderTouchUpHandler(touch);
        
        
    }

    protected override void PostDelayAction()
    {
        base.PostDelayAction();
        StartGame();
    }

    private void StartGame()
    {
        GameController.Instance.StartGame();
    }
}
