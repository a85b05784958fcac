/// <summary>
/// Hashtable keys of the init message (sendInit), as Photon.Alhambra.ParametrType names them
/// </summary>
public class AlhambraParameterCodes
{
    public const byte PlayersOrder = 153;
    public const byte Seed = 156;
}
