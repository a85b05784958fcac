/// <summary>
/// Prefference name.
/// </summary>
public enum PrefNames
{
    /// <summary>
    /// The empty.
    /// </summary>
    empty = 0,

    /// <summary>
    /// The name of the session.
    /// </summary>
    sessionName = 1,

    /// <summary>
    /// The last map identifier.
    /// </summary>
    lastMapID = 2,

    /// <summary>
    /// The username.
    /// </summary>
    username = 3,

    /// <summary>
    /// the name of the room.
    /// </summary>
    roomname = 4,

    /// <summary>
    /// The password.
    /// </summary>
    roomPassword = 5,

    /// <summary>
    /// The current password.
    /// </summary>
    currentPassword = 6,

    /// <summary>
    /// The custom image URL.
    /// </summary>
    customImageURL = 7,

    /// <summary>
    /// The last locallly saved custom map ID.
    /// </summary>
    lastCustomID = 8,

    /// <summary>
    /// Explicit numbers keep existing keys stable; a new member needs the next unused number, here
    /// 10.
    /// </summary>
    photonLastRoomName = 9
}
