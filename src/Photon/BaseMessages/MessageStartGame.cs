/*
 * Defines the base-protocol messages for starting games and for the asynchronous game list.
 * Outgoing classes take their values in the constructor, copy them into a fresh MessageBody under
 * PhotonMessageParameterCodes keys and call Send at once, so creating one is the act of sending
 * it. Incoming classes take the received Hashtable, keep it as MessageBody and unpack it into
 * public fields for the event handlers raised by PhotonMessageClasses. MessageStartGame and
 * MessageGetAsyncGameData have both a sending and a receiving constructor.
 */
using System.Collections;

namespace Photon.BaseMessages
{
    public class MessageStartGame: BaseMessage
    {
        /// <summary>
        /// Sends an empty body, so the start signal lies entirely in the message type.
        /// </summary>
        public MessageStartGame() 
        {
            messageType = BaseMessageType.startGame;
            PackParametersToHashtable();
            Send();
        }

        /// <summary>
        /// Receiving side: the body is kept but nothing is read from it, and nothing is sent.
        /// </summary>
        public MessageStartGame(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = BaseMessageType.startGame;
            UnpackParametersToHashtable();
        }


        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
        }

        public override void UnpackParametersToHashtable()
        {
        }
    }

    public class MessageStartAsyncGame : BaseMessage
    {
        string gameName;
        string[] playerNames;
        string hostName;
        int playersAmount;

        /// <summary>
        /// All four values are stored before packing because PackParametersToHashtable reads these
        /// fields, not the constructor arguments.
        /// </summary>
        public MessageStartAsyncGame(string GameName, string[] PlayerNames, string HostName, int PlayersAmount)
        {
            playersAmount = PlayersAmount;
            gameName = GameName;
            playerNames = PlayerNames;
            hostName = HostName;
            messageType = BaseMessageType.startAsyncGame;
            PackParametersToHashtable();
            Send();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();

            MessageBody.Add(PhotonMessageParameterCodes.GameName, gameName);

            MessageBody.Add(PhotonMessageParameterCodes.HostName, hostName);

            MessageBody.Add(PhotonMessageParameterCodes.PlayersAmount, playersAmount);

            // Names map by position: index 0 goes under Player1Name and so on, so three names fill
            // Player1Name to Player3Name and leave the other keys absent. A seventh or later name
            // is not packed, PlayersAmount is packed as given without being compared to the array
            // length, and a null array throws here.
            if (playerNames.Length > 0)
            {
                MessageBody.Add(PhotonMessageParameterCodes.Player1Name, playerNames[0]);
            }
            if (playerNames.Length > 1)
            {
                MessageBody.Add(PhotonMessageParameterCodes.Player2Name, playerNames[1]);
            }
            if (playerNames.Length > 2)
            {
                MessageBody.Add(PhotonMessageParameterCodes.Player3Name, playerNames[2]);
            }
            if (playerNames.Length > 3)
            {
                MessageBody.Add(PhotonMessageParameterCodes.Player4Name, playerNames[3]);
            }
            if (playerNames.Length > 4)
            {
                MessageBody.Add(PhotonMessageParameterCodes.Player5Name, playerNames[4]);
            }
            if (playerNames.Length > 5)
            {
                MessageBody.Add(PhotonMessageParameterCodes.Player6Name, playerNames[5]);
            }

        }

        public override void UnpackParametersToHashtable()
        {
            
        }
    }

    public class MessageGetMyAsyncGameList : BaseMessage
    {
        string playerName;
        bool allGames;
        /// <summary>
        /// Sends the player name together with the AllGames flag as a bool; no response is read by
        /// this class, the reply arrives as MessageGetMyAsyncGameListResponce.
        /// </summary>
        public MessageGetMyAsyncGameList(string PlayerName, bool AllGames)
        {
            allGames = AllGames;
            playerName = PlayerName;
            messageType = BaseMessageType.getMyAsyncGamesList;
            PackParametersToHashtable();
            Send();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();

            MessageBody.Add(PhotonMessageParameterCodes.PlayerName, playerName);

            MessageBody.Add(PhotonMessageParameterCodes.AllGames, allGames);
        }

        public override void UnpackParametersToHashtable()
        {

        }
    }

    public class MessageMakeAsyncMove : BaseMessage
    {
        int uniqueGameID;
        string nextMove;
        string nextGameState;
        public MessageMakeAsyncMove(int UniqueGameID, string NextMove, string NextGameState)
        {
            uniqueGameID = UniqueGameID;
            nextMove = NextMove;
            nextGameState = NextGameState;
            messageType = BaseMessageType.makeAsyncMove;
            PackParametersToHashtable();
            Send();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            // The game id travels under the GameListID key, the same key MessageGetAsyncGameData
            // uses for its request.
            MessageBody.Add(PhotonMessageParameterCodes.GameListID, uniqueGameID);
            MessageBody.Add(PhotonMessageParameterCodes.NextMove, nextMove);
            MessageBody.Add(PhotonMessageParameterCodes.NextGameState, nextGameState);

        }

        public override void UnpackParametersToHashtable()
        {

        }
    }

    public class MessageGetMyAsyncGameListResponce : BaseMessage
    {
        public System.Collections.Generic.List<AsyncGame> asyncGamesList;
        public MessageGetMyAsyncGameListResponce(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = BaseMessageType.getMyAsyncGamesListResponce;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
        }

        public override void UnpackParametersToHashtable()
        {
            // The list is rebuilt on every unpack. If the GameList entry is missing, the cast
            // yields null and the ContainsKey call below throws.
            asyncGamesList = new System.Collections.Generic.List<AsyncGame>();
            Hashtable list = (Hashtable)MessageBody[PhotonMessageParameterCodes.GameList];
            bool end = false;
            int i = 0;
            // Entries are read under consecutive byte keys starting at 0, and reading stops at the
            // first gap or after key 255, so at most 256 games are read. Example: keys 0, 1, 2 and
            // 5 give three games and key 5 is never reached. The keys must be boxed bytes, because
            // a boxed int 0 does not equal a boxed byte 0 as a Hashtable key.
            while (!end && i <= byte.MaxValue)
            {
                if (list.ContainsKey((byte)i))
                {
                    asyncGamesList.Add(new AsyncGame((Hashtable)list[(byte)i], false));
                }
                else
                {
                    end = true;
                }
                i++;
            }
        }
    }

    public class MessageGetAsyncGameData : BaseMessage
    {
        int uniqueGameID;
        public AsyncGame asyncGameData;
        public MessageGetAsyncGameData(int UniqueGameID)
        {
            uniqueGameID = UniqueGameID;
            messageType = BaseMessageType.getAsyncGameData;
            PackParametersToHashtable();
            Send();
        }
        /// <summary>
        /// Response side: the game comes back inside a GameList table, the same layout the list
        /// response uses.
        /// </summary>
        public MessageGetAsyncGameData(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = BaseMessageType.getAsyncGameData;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add(PhotonMessageParameterCodes.GameListID, uniqueGameID);
        }

        public override void UnpackParametersToHashtable()
        {
            // Only the entry under byte key 0 is used. When GameList or that key is absent,
            // asyncGameData stays null, so handlers must check it. The second AsyncGame argument
            // is true here, where the list response passes false.
            if (MessageBody.ContainsKey(PhotonMessageParameterCodes.GameList))
            {
                Hashtable gamelist = (Hashtable)MessageBody[PhotonMessageParameterCodes.GameList];
                if (gamelist.ContainsKey((byte)0))
                {
                    Hashtable data = (Hashtable)gamelist[(byte)0];
                    asyncGameData = new AsyncGame(data, true);
                }
            }
        }
    }
}
