using UnityEngine;

/// <summary>
/// While active, switches to a fallback menu if nothing hides the connecting screen within the
/// given time. The spinner turns regardless.
/// </summary>
public class LoadingScreenController : MonoBehaviour {

    public static LoadingScreenController instance = null;

    MenuGUIState timeoutMenuDisplay;

    public GameObject LoadingImage = null;
    public UIPanelManager panelManager;

    bool active = false;
    float startTime = 0;
    float timeOut = 0;

    void Start() {
        instance = this;

        BaseMenuGUI.instance.EventConnectingScreenOff += new DelegateMenuMessage(Hide);
    }

    /// <summary>
    /// Hide only stops the timeout. It leaves the menu state as it is.
    /// </summary>
    void Hide() {

        if (active) {
            active = false;
        }
    }

    /// <summary>
    /// Activates connecting to the game UI screen
    /// </summary>
    /// <param name="TimeOutMenuDisplay">What menu gui to display if operation timed out</param>
    /// <param name="TimeoutTime">When to timeout</param>
    public void ActivateLoadingScreen(MenuGUIState TimeOutMenuDisplay, float TimeoutTime, string Text) {

        BaseMenuGUI.instance.menuState = MenuGUIState.ConnectingScreen;
        timeoutMenuDisplay = TimeOutMenuDisplay;
        timeOut = TimeoutTime;
        startTime = Time.time;

        active = true; /* now updates of this class will take place */
    }

    void TimeOut() {

        active = false;
        BaseMenuGUI.instance.menuState = timeoutMenuDisplay;
    }

    void LoadingAnim() {

        LoadingImage.transform.RotateAroundLocal(LoadingImage.transform.forward, -0.05f);

    }

    void Update() {


        // The timeout counts in Time.time seconds from activation. For example, started at 12.0
        // with 5, it fires on the first frame after 17.0.
        if (active && Time.time - startTime > timeOut) {
            TimeOut();
        }

        // The spinner rotates a fixed step per frame, so its speed follows the frame rate.
        LoadingAnim();

    }
}
