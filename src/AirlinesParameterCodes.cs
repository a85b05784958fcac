/// <summary>
/// Hashtable keys of the Airlines messages (Photon.RushBros), as its ParametrType names them
/// </summary>
public class AirlinesParameterCodes
{
    public const byte Color = 155;
    public const byte NodeID = 156;
    public const byte ClorArrayToHand = 157;
    public const byte ColorArrayToTable = 158;
}
