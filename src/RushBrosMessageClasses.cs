/// <summary>
/// RushBros runs on the Airlines message set (Photon.RushBros): its instance, events and StartEvent are AirlinesMessagesClasses'
/// </summary>
public class RushBrosMessageClasses : AirlinesMessagesClasses
{
}
