/*
 * Sets Navegador message codes 99, 101, 103 and 113–127, and parameter keys 153, 154 and 159–188.
 * Unlike the other games, there is no seed key, and playerId sits at 159 instead of 152.
 */
namespace Photon.Navegador
{
    public enum MessageType : int
    {
        sendInit = 99,

        playerInfo = 101,
        rondelMove = 103,
        start = 113,
        settingPlayers = 114,
        rondel = 115,
        kingPrivilage = 116,
        resetOK = 117,
        colonyPrices = 118,
        build = 119,
        market = 120,
        colony = 121,
        ships = 122,
        privilage = 123,
        takeShip = 124,
        sailing = 125,
        workers = 126,
        navegador = 127

    }

    public enum ParametrType : int
    {

        playersOrder = 153,

        startBool = 154,
      
        playerId = 159,
        action = 160,
        name = 161,
        color = 162,
        type = 163,
        numberOfPlayers = 164,
        prices = 165,
        open = 166,
        move = 167,
        buildingName=168,
        shipNr=169,
        destination =170,
        posX = 171,
        posY = 172,
        addRemoveWorker = 173,
        setSellProcess = 174,
        addRemoveAmount = 175,
        okResetMarket = 176,
        colonyNr = 177,
        privilageNr=178,
        addRemoveShip = 179,
        okResetShips=180,
        takeShipNr=181,
        end=182,
        kingsPrivilageNr=183,

        /// <summary>
        /// The rondel keys for open and move, 184 and 185, are separate from the general open (166)
        /// and move (167) keys.
        /// </summary>
        rOpen=184,
        rMove=185,
        takeShipDestination=186,
        posZ = 187,

        /// <summary>
        /// This is the highest key, at 188. A new key must take a value not used above.
        /// </summary>
        navegadorUse = 188

    }
}
