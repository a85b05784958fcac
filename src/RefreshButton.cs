/*
 * A delayed refresh button that either starts a Photon connection or reuses the existing one, then
 * enables the game list and hides its own renderer. The wasPressed flag ties a press to the later
 * lobby event, so lobby events not preceded by a press are ignored. Connection errors, going
 * offline, or closing the submenu show the button again and disable the list.
 */
using UnityEngine;

public class RefreshButton : DelayButton {

    public Submenu submenu;
    private bool wasPressed;

    protected override void Start()
    {
        base.Start();
        NetworkController.instance.EventInLobbyRoomOn += HandleLobbyOn;
        GameController.Instance.ErrorConnecting += HandleErrorConnecting;
        NetworkController.instance.EventOfflineOn += HandleErrorConnecting;

        submenu.StateChange += HandleSubmenuStateChange;
    }

    protected override void ColliderTouchUpHandler(ObserverTouch touch)
    {
        base.ColliderTouchUpHandler(touch);
    }

    protected override void PostDelayAction()
    {
        // Set before connecting, so that HandleLobbyOn, whether raised later by the network
        // controller or called directly below, accepts the event.
        wasPressed = true;
        base.PostDelayAction();
        // An uninitialized client has not connected yet, so the list appears only after the lobby
        // event arrives. Any other state is treated as already being in the lobby.
        if (NetworkController.instance.photonClient.State == Photon.LoadBalancing.ClientState.Uninitialized)
        {
            GameController.Instance.ConnectToPhoton();
        }
        else
        {
            HandleLobbyOn();
        }
    }

    private void HandleErrorConnecting()
    {
        wasPressed = false;
        renderer.enabled = true;

        GameList.Instance.IsEnabled = false;
    }

    private void HandleLobbyOn()
    {
        // Inactive objects ignore the event. This keeps the pressed flag for a later lobby event.
        if (gameObject.active && wasPressed)
        {
            renderer.enabled = false;

            GameList.Instance.IsEnabled = true;
            wasPressed = false;
        }
    }

    private void HandleSubmenuStateChange(bool state)
    {
        // Only closing the submenu resets the button. Opening it leaves the current state as it
        // is.
        if (!state)
        {
            renderer.enabled = true;
            GameList.Instance.IsEnabled = false;
        }
    }
}
