/// <summary>
/// Hashtable keys of the Razzia messages, as Photon.Razzia.ParametrType names them
/// </summary>
public class RazziaParameterCodes
{
    /// <summary>
    /// These must equal the sender's codes, or fields are read under the wrong key.
    /// </summary>
    public const byte StackNumber = 155;
    public const byte CheckId = 156;
    public const byte Color = 157;
    public const byte ColorArray = 158;
}
