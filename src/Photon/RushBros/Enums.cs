/*
 * Sets RushBros message codes 99–107 and parameter keys 152–158. Names and values are identical to
 * the Airlines enums, so only the namespace tells them apart.
 */
namespace Photon.RushBros
{
    public enum MessageType : int
    {
        sendInit = 99,

        setupPhase = 100,

        buyPlane = 101,
        takeCard = 102,
        activateCard = 103,
        changeForAirAbaccus = 104,
        takeMoney = 105,

        endTurn = 106,

        bonus = 107,
    }

    public enum ParametrType : int
    {
        playerId = 152,
        playersOrder = 153,
        seed = 154,
        color = 155,
        nodeID = 156,
        colorArray = 157,
        colorArray2 = 158,


    }
}
