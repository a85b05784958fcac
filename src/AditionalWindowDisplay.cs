/// <summary>
/// Aditional window display.
/// </summary>
public enum AditionalWindowDisplay 
{
    /// <summary>
    /// The none.
    /// </summary>
    None,

    /// <summary>
    /// The login window.
    /// </summary>
    LoginInProgress,

    /// <summary>
    /// In process of joining room. 
    /// </summary>
    JoiningRoom,

    /// <summary>
    /// The reconecting question window.
    /// </summary>
    ReconectingQuestion,

    /// <summary>
    /// The reconecting fail window.
    /// </summary>
    ReconectingNotPossible,

    /// <summary>
    /// The reconecting unsuccesfull window.
    /// </summary>
    ReconectingUnsuccesfull,

    /// <summary>
    /// The create game name window.
    /// </summary>
    CreateGameName
}
