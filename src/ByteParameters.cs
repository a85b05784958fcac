/// <summary>
/// Hashtable keys of the Gameplan and Alhambra messages
/// </summary>
public enum ByteParameters : int
{
    SenderId = 152,

    //Alhambra (Photon.Alhambra.ParametrType)
    BuildingId = 157,
    Building2Id = 158,
    OriginPlayerID = 159,
    PositionX = 160,
    PositionY = 161,
    MoneyIdList = 162,
    IsClipboard = 163,
}
