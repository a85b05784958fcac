/// <summary>
/// Hashtable keys of the Gameplan and Alhambra messages
/// </summary>
public enum ByteParameters : int
{
    SenderId = 152,

    //Gameplan (Photon.Gameplan.ParametrType)
    PlayerOrder = 153,
    RandomSeed = 154,
    Position2D = 158,
    FigurePosition = 159,
    ToolType = 160,
    /// <summary>
    /// Shares 160 with ToolType, so the two are one value and cannot be told apart once a key is
    /// read back.
    /// </summary>
    ObjectType = 160,
    DrawingState = 161,
    IconId = 162,
    LineId = 163,
    /// <summary>
    /// Shares 163 with LineId, so the same key carries either.
    /// </summary>
    ObjectId = 163,
    FigureSize = 164,
    FigureShape = 165,
    HistoryDirection = 166,
    Text = 167,
    Position3DBefore = 168,
    Position3DAfter = 169,
    UniqueID = 172,
    RequestID = 173,
    UniqueMapId = 174,
    CustomMapURL = 175,
    AppVersion = 178,

    //Alhambra (Photon.Alhambra.ParametrType)
    BuildingId = 157,
    /// <summary>
    /// From here the Alhambra keys reuse Gameplan's numbers (158 to 163), so a key only has a
    /// meaning within its own game's messages.
    /// </summary>
    Building2Id = 158,
    OriginPlayerID = 159,
    PositionX = 160,
    PositionY = 161,
    MoneyIdList = 162,
    IsClipboard = 163,
}
