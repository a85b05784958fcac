/*
 * Connects the menu's panel managers to the menu state events of BaseMenuGUI and to button
 * presses. Awake subscribes one handler per state event, and each handler dismisses and brings in
 * named panels on the main, chat, top, player-info and popup managers. Most buttons only set
 * menuState. Login and registration read the SpriteText fields, create network messages and show a
 * loading screen, while register results come back through an override and a Photon message event.
 * Async game buttons read the focused control's name as a game ID and work with
 * AsyncGames.instance.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using Photon.BaseMessages;
using UnityEngine;

public class MenuGUI : BaseMenuGUI
{   
    /// references or certainn ot controls gui
    public SpriteText emailText;
    public SpriteText passwordText;
    public UIPanelManager panelManager;
    public UIPanelManager chatPanelManager;
    public UIPanelManager topPanelManager;
    public UIPanelManager PlayerInfoManager;
    public UIPanelManager PopupManager;

    public SpriteText registerEmailText;
    public SpriteText registerRepeatEmailText;
    public SpriteText registerPasswordText;
    public SpriteText registerRepeatPasswordText;
    public SpriteText registerDisplayNameText;
    public SpriteText errorText;

    public SpriteText OkPopupText;
    public SpriteText PopupEnterGameNameText;
    public FriendsDisplayGUI FriendsPopupScript;


    /// <summary>
    /// Cleared by the first AutoLogin call, so only the first login screen of a session tries the
    /// stored values.
    /// </summary>
    public bool autoLogin = true;

    /// <summary>
    /// Copies of the register form's texts, refreshed on each ButtonRegisterNewPlayer press.
    /// </summary>
    string registerEmail = string.Empty;
    string registerRepeatEmail = string.Empty;
    string registerPassword = string.Empty;
    string registerRepeatPassword = string.Empty;
    string registerDisplayName = string.Empty;

    //is set per project, 
    public bool gameUsesSM2 = true;

    public MenuGUI()
    {
    }

    public override void Awake()
    {
        // Index 0, blue, is the colour NetworkPlayer.PlayerColor falls back to for a missing or
        // out-of-range index, and Room.UniqeColorSetup never treats a clash on it as needing a
        // change.
        colorsList = new Color[] { Color.blue, Color.cyan, Color.green, Color.magenta, Color.red, Color.yellow };
        
        base.Awake();

        // Each menu state event gets its own handler below; DelegateMenuMessage handlers take no
        // arguments.
        EventRegisterOn += new DelegateMenuMessage(MenuGUI_EventRegisterOn);
        EventLoginScreenOn += new DelegateMenuMessage(MenuGUI_EventLoginScreenOn);
        EventConnectingScreenOn += new DelegateMenuMessage(MenuGUI_EventConnectingScreenOn);
        EventDisconectedOn += new DelegateMenuMessage(MenuGUI_EventDisconectedOn);
        EventGameInitializationScreenOn += new DelegateMenuMessage(MenuGUI_EventGameInitializationScreenOn);
        EventGameLobbyScreenOn += new DelegateMenuMessage(MenuGUI_EventGameLobbyScreenOn);
        EventGameRoomScreenOn += new DelegateMenuMessage(MenuGUI_EventGameRoomScreenOn);
        EventGameScreenOn += new DelegateMenuMessage(MenuGUI_EventGameScreenOn);
        EventGameWaitForPlayersScreenOn += new DelegateMenuMessage(MenuGUI_EventGameWaitForPlayersScreenOn);
        EventCreateAsyncGameOn += new DelegateMenuMessage(MenuGUI_EventCreateAsyncGameOn);
        EventGameLobbyAsyncOn +=new DelegateMenuMessage(MenuGUI_EventGameLobbyAsyncOn);
        EventMyAsyncGamesOn +=new DelegateMenuMessage(MenuGUI_EventMyAsyncGamesOn);
        EventCreateGameOn += new DelegateMenuMessage(MenuGUI_EventCreateGameOn);
        EventChooseFriendOn += new DelegateMenuMessage(MenuGUI_EventChooseFriendOn);
        EventPlayerDetailsOn +=new DelegateMenuMessage(MenuGUI_EventPlayerDetailsOn);
        EventNoneOn += new DelegateMenuMessage(MenuGUI_EventNoneOn);
        // the server gone: no panel stays up, OnGUI draws the reconnect
        EventServerDisconectedOn += new DelegateMenuMessage(MenuGUI_EventNoneOn);
    
        // Registration results also reach RegisterResponceIncome, and the async game data
        // requested by ButtonJoinAsyncRoom reaches instance_EventGetAsyncGameData.
        PhotonMessageClasses.instance.EventRegisterResponce += new DelegateRegisterResponce(RegisterResponceIncome);
        PhotonMessageClasses.instance.EventGetAsyncGameData += new DelegateGetAsyncGameData(instance_EventGetAsyncGameData);
    }

    public void AddFriendButton()
    {
        // The friend's name is read from the stats popup's name label, so this uses whichever
        // player that popup last loaded.
        AddFriend(NetworkController.instance.MyPlayer.playerDisplayName, PlayerStatsPopupGUI.instance.playerNameText.Text);
    }
    public void AddFriend(string myName, string friendName)
    {
        // Adding yourself is ignored by comparing display names; the message object is created and
        // not kept, so its constructor's work is the whole effect.
        if (myName != friendName)
        {
            new MessageAddFriend(myName, friendName);
        }
    }
    /// <summary>
    /// Runs the base handling first, then shows the result in the OK popup: a fixed success text,
    /// or the server's error text on failure.
    /// </summary>
    public override void IncomeRegisterResponce(MessageRegisterResponce responce)
    {
        base.IncomeRegisterResponce(responce);
        string PopupText;
        if (responce.registerSuccesfull)
        {
            PopupText = "Registrartion Sucessfull";            
        }
        else
        {
            PopupText = responce.registerError;
        }
        ShowOkPopup(PopupText);
    }

    public void ShowOkPopup(string PopupText)
    {
        PopupManager.BringIn("OkPopup");
        OkPopupText.Text = PopupText;
    }
    public void HideOkPopup()
    {
        PopupManager.Dismiss();
    }

    /// <summary>
    /// Hides every panel manager at once and brings nothing in afterwards.
    /// </summary>
    void MenuGUI_EventNoneOn()
    {
        panelManager.Dismiss();
        chatPanelManager.Dismiss();
        topPanelManager.Dismiss();
        PlayerInfoManager.Dismiss();
        PopupManager.Dismiss();
    }
    /// <summary>
    /// Closes the details panel together with any popup open over it.
    /// </summary>
    public void PlayerDetailsOff()
    {
        PlayerInfoManager.Dismiss();
        PopupManager.Dismiss();
    }
    void MenuGUI_EventPlayerDetailsOn()
    {
        PlayerInfoManager.BringIn("Details");
        PopupManager.Dismiss();
    }
    void MenuGUI_EventChooseFriendOn()
    {
        panelManager.Dismiss();
    }

    void MenuGUI_EventCreateGameOn()
    {
        panelManager.Dismiss();
    }

    /// <summary>
    /// The main panel is dismissed before the new one is brought in, and the chat manager is
    /// switched to its panel named None; the async lobby and async room handlers below follow the
    /// same steps.
    /// </summary>
    void MenuGUI_EventMyAsyncGamesOn()
    {
        panelManager.Dismiss();
        chatPanelManager.BringIn("None");
        panelManager.BringIn("MyAsync");
        PopupManager.Dismiss();
    }

    void MenuGUI_EventGameLobbyAsyncOn()
    {
        panelManager.Dismiss();
        chatPanelManager.BringIn("None");
        panelManager.BringIn("AsyncLobby");
        PopupManager.Dismiss();
    }

    void MenuGUI_EventCreateAsyncGameOn()
    {
        panelManager.Dismiss();
        chatPanelManager.BringIn("None");
        panelManager.BringIn("AsyncRoom");
        PopupManager.Dismiss();

    }

    void MenuGUI_EventRegisterOn()
     {
        panelManager.Dismiss();
        panelManager.BringIn("Register");
        PopupManager.Dismiss();
    }

    /// <summary>
    /// Resets every area for login: the login panel, None on the chat and top managers, popups
    /// closed. AutoLogin then runs 0.2 seconds later through Unity's Invoke, which finds the method
    /// by its name string, so renaming AutoLogin breaks this call.
    /// </summary>
    void MenuGUI_EventLoginScreenOn()
    {
        panelManager.Dismiss();
        panelManager.BringIn("LoginScreen");
        chatPanelManager.BringIn("None");
        topPanelManager.BringIn("None");
        PopupManager.Dismiss();
        Invoke("AutoLogin", 0.2f);
    }

    /// <summary>
    /// Logs in with the values ButtonLogin saved under the keys Login and Password, only when both
    /// keys exist; autoLogin is cleared even when they don't, so the attempt happens at most once.
    /// </summary>
    void AutoLogin()
    {
        if (autoLogin)
        {
            
            Debug.Log("auto login try");
            if (PlayerPrefs.HasKey("Login") && PlayerPrefs.HasKey("Password"))
            {
                NetworkController.instance.Login(PlayerPrefs.GetString("Login"), PlayerPrefs.GetString("Password"));
                ActivateLoadingScreen(MenuGUIState.LoginScreen, 5, "Loging in...");
            }
            autoLogin = false;
        }
    }

    void MenuGUI_EventGameWaitForPlayersScreenOn()
    {
        panelManager.Dismiss();
    }

    void MenuGUI_EventGameScreenOn()
    {
        panelManager.Dismiss();
    }

    /// <summary>
    /// Both the main panel (Room) and the chat area (Chat) are dismissed before their new panels
    /// are brought in.
    /// </summary>
    void MenuGUI_EventGameRoomScreenOn()
    {
        panelManager.Dismiss();
        panelManager.BringIn("Room");
        chatPanelManager.Dismiss();
        chatPanelManager.BringIn("Chat");
        PopupManager.Dismiss();
    }

    /// <summary>
    /// Of the state handlers, only this one brings in the TopPanel; it stays until the login screen
    /// swaps in None or a dismiss hides it.
    /// </summary>
    void MenuGUI_EventGameLobbyScreenOn()
    {
        panelManager.Dismiss();
        panelManager.BringIn("Lobby");
        chatPanelManager.BringIn("None");
        topPanelManager.BringIn("TopPanel");
        PopupManager.Dismiss();
    }

    void MenuGUI_EventGameInitializationScreenOn()
    {
        panelManager.Dismiss();
    }

    void MenuGUI_EventDisconectedOn()
    {
        panelManager.Dismiss();
    }

    void MenuGUI_EventConnectingScreenOn()
    {
        panelManager.Dismiss();
        panelManager.BringIn("ConnectingScreen");
    }


    #region inherit overwrite
    /// <summary>
    /// Overrides with empty bodies stop the base methods from running; the ones that only call base
    /// keep the base behaviour.
    /// </summary>
    public override void CreateAsyncScreen()
    {
    }

    public override void LogingScreen()
    {
    }

    public override void GameLobbyScreen()
    {
    }

    public override void GameScreen()
    {
    }

    public override void GameWaitForPlayersScreen()
    {
        base.GameWaitForPlayersScreen();
    }

    public override void GameInitializationScreen()
    {
        base.GameInitializationScreen();
    }

    #endregion

    #region Network Inherits

    public override void GameRoomScreen()
    {
    }

    public override void CannotConnectToServerScreen()
    {
        base.CannotConnectToServerScreen();
    }

    public override void RegisterScreen()
    {
    }

    public override void DisconectedScreen()
    {
        base.DisconectedScreen();
    }
    #endregion

    public override void SendParams()
    {
        base.SendParams();
    }

    public override void ReconectingScreen()
    {
        base.ReconectingScreen();
    }

    public override void PrepareReconnectData(string PlayerName, int PlayerServerID)
    {
        base.PrepareReconnectData(PlayerName, PlayerServerID);
    }

    public override void ReconnectAlowed(string PlayerName, int PlayerServerID, Hashtable ReconnectData)
    {
        base.ReconnectAlowed(PlayerName, PlayerServerID, ReconnectData);
    }


    public override void ReconnectNotAllowed(string PlayerName, int PlayerServerID, string ReconnectNotAllowedDescription)
    {
        base.ReconnectNotAllowed(PlayerName, PlayerServerID, ReconnectNotAllowedDescription);
    }

    /// <summary>
    /// Saves the typed values under the keys AutoLogin reads, then logs in and shows the loading
    /// screen for the login state.
    /// </summary>
    public void ButtonLogin()
    {
        PlayerPrefs.SetString("Login", emailText.Text);
        PlayerPrefs.SetString("Password", passwordText.Text);
        NetworkController.instance.Login(emailText.Text, passwordText.Text);
         ActivateLoadingScreen(MenuGUIState.LoginScreen, 5, "Loging in...");
    }

    /// <summary>
    /// These menu buttons only set menuState, which BaseMenuGUI owns; ButtonPrivate sets the same
    /// state as ButtonLobbyAsync.
    /// </summary>
    public void ButtonRegister()
    {
        menuState = MenuGUIState.Register;
    }

    public void ButtonBackRegister()
    {
        menuState = MenuGUIState.LoginScreen;                    
    }

    public void ButtonLobbyAsync()
    {
        menuState = MenuGUIState.GameLobbyAsync;
    }

    public void ButtonLobby()
    {
        menuState = MenuGUIState.GameLobby;
    }

    public void ButtonMyAsync()
    {
        menuState = MenuGUIState.MyAsyncGames;
    }
    public void ButtonPrivate()
    {
        menuState = MenuGUIState.GameLobbyAsync;
    }

    /// <summary>
    /// Reads and writes the errorText label itself, so the checks below test what is on screen
    /// rather than a separate field.
    /// </summary>
    string ErrorString
    {
        get
        {
            return errorText.Text;
        }

        set
        {
            errorText.Text = value;
        }
    }

    public void ButtonRegisterNewPlayer()
    {
        registerEmail = registerEmailText.Text;
        registerRepeatEmail = registerRepeatEmailText.Text;
        registerPassword = registerPasswordText.Text;
        registerRepeatPassword = registerRepeatPasswordText.Text;
        registerDisplayName = registerDisplayNameText.Text;                    

        // Cleared first so an earlier error can't block a new attempt.
        ErrorString = String.Empty;                  
        // Because of the else if, only the first mismatch is reported: if both emails and
        // passwords differ, only the email message shows.
        if (registerEmail != registerRepeatEmail)
        {
            ErrorString += "email and repeated email don't match";

        }
        else if (registerPassword != registerRepeatPassword)
        {
            ErrorString += "password and repeated password don't match";

        }

        // Only an empty error label lets the register message go out; the repeat fields are used
        // just for the check and are not sent.
        if (ErrorString == String.Empty)
        {
            new MessageRegister(registerEmail, registerPassword, registerDisplayName);
            ActivateLoadingScreen(MenuGUIState.Register, 5, "Registering...");
        }
    }

    /// <summary>
    /// Sends logout and returns to the login state; since AutoLogin already cleared autoLogin, the
    /// saved values are not used to log back in.
    /// </summary>
    public void ButtonLogout()
    {
        new MessageLogout();
        menuState = MenuGUIState.LoginScreen;
    }

    /// <summary>
    /// Handler for register results from the Photon message event: writes the outcome into the
    /// error label and sets the Register state.
    /// </summary>
    void RegisterResponceIncome(MessageRegisterResponce responce)
    {
        if (responce.registerSuccesfull)
        {
            ErrorString = "Registrartion Sucessfull";
        }
        else
        {
            ErrorString = responce.registerError;
        }
        menuState = MenuGUIState.Register;           
    }
    /// <summary>
    /// An empty name sends nothing, and the popup is dismissed either way; a typed name is passed
    /// to JoinRoom.
    /// </summary>
    public void ButtonCreate()
    {
        string RoomName = PopupEnterGameNameText.text;
        if (RoomName != string.Empty)
        {
            ActivateLoadingScreen(MenuGUIState.GameLobby, 5, "Joining...");
            NetworkController.instance.JoinRoom(RoomName);

        }
        PopupManager.Dismiss();
    }
    /// <summary>
    /// Room list entries carry the room name as their GameObject name; with nothing focused the
    /// press does nothing.
    /// </summary>
    public void ButtonJoinRoom()        
    {
        if (UIManager.FocusTransform != null)
        {
            ActivateLoadingScreen(MenuGUIState.GameLobby, 5, "Joining...");
            string RoomName = UIManager.FocusTransform.name;
            NetworkController.instance.JoinRoom(RoomName);
        }

    }
    
    public void ButtonJoinAsyncRoom()
    {
        if (UIManager.FocusTransform != null)
        {
            // In the async lobby the focused name is read as the game's numeric ID, the game is
            // joined and the popup points the player to the My Async tab.
            if (menuState == MenuGUIState.GameLobbyAsync)
            {
                int UniqueGameID = Convert.ToInt32(UIManager.FocusTransform.name);
                AsyncGames.instance.JoinAsyncGame(UniqueGameID);
                ShowOkPopup("You have joined asynchronyus game. You can play it from My Async tab");
                
            }
            // In the My Async or Game state the ID is looked up in the local asyncGamesList, where
            // the loop keeps the last match; no match sends nothing, a match shows the loading
            // screen and requests that game's data by ID.
            if ((menuState == MenuGUIState.MyAsyncGames || menuState == MenuGUIState.Game))
            {
                int UniqueGameID = Convert.ToInt32(UIManager.FocusTransform.name);
                AsyncGame CurrentGameToPlay = null;
                foreach (AsyncGame game in AsyncGames.instance.asyncGamesList)
                {
                    if (game.uniqueGameID == UniqueGameID) CurrentGameToPlay = game;
                }
                if (CurrentGameToPlay != null)
                {
                    Debug.Log("choosed game: " + CurrentGameToPlay.name);

                    ActivateLoadingScreen(MenuGUIState.MyAsyncGames, 5, "Loading Game");
                    new MessageGetAsyncGameData(CurrentGameToPlay.uniqueGameID);
                }
            }
        }                   
    }

    void instance_EventGetAsyncGameData(MessageGetAsyncGameData Message)
    {
        Debug.Log(Message.asyncGameData.moves[0]);
        Debug.Log(Message.asyncGameData.moves[4]);
        Message.asyncGameData.MakeMove("nowy move", "nowy state", NetworkController.instance.MyPlayer.playerDisplayName);

        Debug.Log("ok");
    }

    /// <summary>
    /// Goes back to the lobby named game, passing 1 rather than 5 to the loading screen, and clears
    /// currentRoomParameters so the left room's settings are not kept.
    /// </summary>
    public void ButtonLeaveRoom()
    {
        ActivateLoadingScreen(MenuGUIState.GameLobby, 1, "Joining...");
        NetworkController.instance.JoinLobby("game");
        currentRoomParameters = null;
    }

    /// <summary>
    /// Sets the state before telling the async slots controller that the screen started.
    /// </summary>
    public void ButtonAsync()
    {
        menuState = MenuGUIState.CreateAsyncGame;
        PlayerAsyncSlotsControllerGUI.instance.AsyncScreenStarted();
    }

    public void PlayerDetails()
    {
        // The slot script sits two levels above the focused button in the hierarchy; details open
        // only when the slot has a player, whose name is handed to the stats popup before
        // LoadPlayerInfo.
        PlayerSlotGUI theSlot = UIManager.FocusTransform.parent.parent.GetComponent<PlayerSlotGUI>();
        Debug.Log(theSlot);
        if (theSlot != null)
            Debug.Log(theSlot.playerName);
        if (theSlot != null && theSlot.mySlot.SlotPlayer !=null)
        {
            PlayerStatsPopupGUI.instance.PlayerNameToLoad = theSlot.mySlot.SlotPlayer.playerDisplayName;
            PlayerInfoManager.BringIn("Details");
            PlayerStatsPopupGUI.instance.LoadPlayerInfo();
        }
    }

    public void MyPlayerDetails()
    {
        // Same steps as PlayerDetails, but for the local player's own name.
        PlayerStatsPopupGUI.instance.PlayerNameToLoad = NetworkController.instance.MyPlayer.playerDisplayName;
        PlayerInfoManager.BringIn("Details");
        PlayerStatsPopupGUI.instance.LoadPlayerInfo();
    } 

    public void ClosePlayerDetails()
    {
        PlayerInfoManager.Dismiss();
    }

    public void PopupEnterGameNameON()
    {
        PopupManager.BringIn("NewGameName");
    }

    public void OpenChooseFriendPopup()
    {
        PopupManager.BringIn("FriendChoosePopup");
        // The friends script is initialised right after its popup is brought in.
        FriendsPopupScript.AutoInitialize();
    }

     public void CloseChooseFriendPopup()
    {
        PopupManager.Dismiss();
    }

    /// <summary>
    /// Shows the async games panel over a running game: the Helper2 camera's AudioListener is
    /// turned off before the camera is activated, the top panel is hidden and the player's async
    /// game list is requested. CloseAsyncWindowInGame reverses the camera and listener changes.
    /// </summary>
    public void ShowAsyncWindowInGame()
    {
        Helper2.instance.myMainCamera.transform.GetComponent<AudioListener>().enabled = false;

        Helper2.instance.myMainCamera.gameObject.active = true;
        panelManager.BringIn("MyAsyncPopup");
        topPanelManager.Dismiss();
        new MessageGetMyAsyncGameList(NetworkController.instance.MyPlayer.playerDisplayName, false);
    }

    public void CloseAsyncWindowInGame()
    {
        Helper2.instance.myMainCamera.transform.GetComponent<AudioListener>().enabled = true;
        Helper2.instance.myMainCamera.gameObject.active = false;
        panelManager.Dismiss();
    }

    /// <summary>
    /// Reactivates the Helper camera and sets the Game state; TestScript calls this before loading
    /// the PhotonMenu scene.
    /// </summary>
    public void ShowNormalMenu()
    {        
        Helper.instance.myMainCamera.gameObject.active = true;
        menuState = MenuGUIState.Game;
    }
    public override void Update()
    {
        base.Update();
    }
    
}
