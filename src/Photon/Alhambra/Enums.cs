/*
 * Assigns Alhambra message codes 99 and 102–108, and parameter keys 153–163. The values 100, 101
 * and 152 are unused here, so the numbering has gaps.
 */
namespace Photon.Alhambra
{
    public enum MessageType : int
    {
        sendInit = 99,

        buy = 102,
        clipboardIn = 103,
        clipboardOut = 104,
        clipboardSwitch = 105,
        takeMoney = 106,
        moveBought = 107,

        EndRound = 108

    }

    public enum ParametrType : int
    {
        playersOrder = 153,

        firstCount = 154,
        secondCount = 155,
        seed = 156,
        buildingId1 = 157,
        buildingId2 = 158,
        playerId = 159,
        positionX = 160,
        positionY = 161,

        cashIdList = 162,
        isClipboard = 163,


    }
    
}
