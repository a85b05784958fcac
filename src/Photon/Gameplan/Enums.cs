/*
 * Sets Gameplan message codes 99–102, 113–131, 149 and 150, and parameter keys 152–178. The jump
 * from 102 to 113 and the skipped key 156 leave those values unused.
 */
namespace Photon.Gameplan
{
    public enum MessageType : int
    {
        sendInit = 99,

        setupPhase = 100,
        gameState = 101,
        gameStateRequest = 102,

        /// <summary>
        /// Numbering jumps from 102 to 113 here. A new message kind must take a value no other
        /// member uses.
        /// </summary>
        gameStateRequestConfirm = 113,
        colorChanged = 114,
        colorChangedRequest = 115,
        stroke = 116,
        icon = 117,
        waypoint = 118,
        waypointFinish = 119,
        waypointStart = 120,
        editObject = 121,
        historyChange = 122,
        text = 123,
        removeObject = 124,
        figure = 125,
        playerData = 126,
        messageSimple = 127,
        newMap = 128,
        newMapConfirm = 129,
        clearLayer = 130,
        playerDataUpdate = 131,

        uniqueID = 149,

        ping = 150,

    }

    public enum ParametrType : int
    {
        playerId = 152,
        playersOrder = 153,
        seed = 154,
        color = 155,
        colorArray = 157,
        position2 = 158,
        position3 = 159,
        toolType =160,
        drawingState = 161,
        iconId =162,
        lineId = 163,
        figureSize = 164,
        shape = 165,
        historyDirection = 166,
        text = 167,
        position3before = 168,
        position3after = 169,
        gameState = 170,
        receiverID = 171,
        uniquePlayerID = 172,
        requestID = 173,
        mapID = 174,
        mapURL = 175,
        boolResponse = 176,
        targetPlayerId = 177,
        /// <summary>
        /// This is the highest key, at 178. A new key must take 179 or another unused value so it
        /// stays unique.
        /// </summary>
        appVersion = 178
    }
}
