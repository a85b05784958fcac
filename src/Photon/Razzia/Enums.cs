/*
 * Sets Razzia message codes 99–104 and parameter keys 152–158. Its colour keys sit at 157–158, one
 * above those in Airlines and RushBros, so the same key name has a different number in each game.
 */
namespace Photon.Razzia
{
    public enum MessageType : int
    {
        sendInit = 99,

        CallCardFromStack = 100,
        CallCheckToAuction = 101,
        CallPass = 102,
        CallThiefExchangeForTablesCard = 103,
        CallAuction = 104,
    }

    public enum ParametrType : int
    {
        playerId = 152,
        playersOrder = 153,
        seed = 154,

        stackNumber = 155,
        checkId = 156,
        color = 157,
        colorArray = 158,
    }
}
