/*
 * Defines the base messages exchanged with the server; each class holds typed fields and converts
 * them to or from a Hashtable keyed by parameter codes. A sending constructor stores its
 * arguments, sets messageType, calls PackParametersToHashtable to build MessageBody, then calls
 * Send. Send hands the type byte and the body to PhotonMessageClasses.instance.photonClinet. A
 * receiving constructor adopts the received table as MessageBody and calls
 * UnpackParametersToHashtable, which casts each entry back into its field. Pack and Unpack must
 * agree on keys and value types: a missing key yields null, which stays null for string, array or
 * Hashtable fields but throws when unboxed to int or bool.
 */
using System.Collections.Generic;
using System.Collections;
using Photon.BaseMessages;

namespace Photon.BaseMessages
{
    /// <summary>
    /// Plain record for one debug save entry, filled by MessageSaveGamesDebugGetList from its
    /// parallel arrays. ToString joins all four fields for logging; for example, id 3 gives "id: 3
    /// name: ... timestamp: ... data: ...".
    /// </summary>
    public class SaveDebug
    {
        public int id;
        public string timestamp;
        public string name;
        public string data;

        /// <summary>
        /// The argument order is Id, Timestamp, Name, Data, so callers must pass the timestamp
        /// second, before the name.
        /// </summary>
        public SaveDebug(int Id, string Timestamp, string Name, string Data)
        {
            id = Id;
            timestamp = Timestamp;
            name = Name;
            data = Data;
        }

        public override string ToString()
        {
            return "id: " + id + " name: " + name + " timestamp: " + timestamp + " data: " + data;
        }
    }

    public abstract class BaseMessage 
    {
        /// <summary>
        /// MessagePlayerImageIDRequest is the only class in this file that fills and packs this
        /// field; elsewhere it stays at its default of 0 unless a caller sets it.
        /// </summary>
        public int OriginPlayerID;
        /// <summary>
        /// Holds the outgoing table after Pack, or the received table after a Hashtable
        /// constructor; it is null until one of those runs.
        /// </summary>
        protected Hashtable MessageBody;
        protected BaseMessageType messageType;

        //prepare for sending
        public abstract void PackParametersToHashtable();

        //prepare for unpacking
        public abstract void UnpackParametersToHashtable();

        public void Send()
        {
            // Sends messageType as a byte together with MessageBody as it stands, so Pack must run
            // first. Every sending constructor in this file sets messageType, packs, then sends,
            // in that order.
            PhotonMessageClasses.instance.photonClinet.SendMessage((byte)messageType, MessageBody);                              //ziska 2 param odosielatel a parametre spravy
        }

    }

    public class MessageLogin : BaseMessage
    {
        public string email;
        public string password;

        /// <summary>
        /// Creating the object is the send: the constructor packs the two strings and sends at
        /// once.
        /// </summary>
        public MessageLogin(string Email, string Password)
        {
            messageType = BaseMessageType.login;
            email = Email;
            password = Password;
            PackParametersToHashtable();
            Send();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add((byte)BaseParametrType.email, email);
            MessageBody.Add((byte)BaseParametrType.password, password);
        }

        public override void UnpackParametersToHashtable()
        {
            // Mirrors Pack, but the only constructor sends rather than receives, so this runs only
            // if MessageBody is filled some other way.
            email    = (string)MessageBody[(byte)BaseParametrType.email];
            password = (string)MessageBody[(byte)BaseParametrType.password];
        }
    }
    public class MessageRegisterResponce : BaseMessage  //pouzivatel sa zaregistroval
    {
        public bool registerSuccesfull;
        public string registerError;
        
        public MessageRegisterResponce(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = BaseMessageType.registerResponce;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
        }

        /// <summary>
        /// Only ever built from a received table. registerSuccesfull is unboxed as bool, so a
        /// missing or non-bool entry throws, while a missing registerError just leaves null.
        /// </summary>
        public override void UnpackParametersToHashtable()
        {
            registerSuccesfull = (bool)MessageBody[(byte)BaseParametrType.registerSuccesfull];
            registerError = (string)MessageBody[(byte)BaseParametrType.registerError];
        }
    }

    public class MessageLogout : BaseMessage
    {
       
        /// <summary>
        /// The body is empty; the logout is carried by the message type alone.
        /// </summary>
        public MessageLogout()
        {
            messageType = BaseMessageType.logout;
            PackParametersToHashtable();
            Send();
        }

        //posielanie
        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
        }

        //prijate
        public override void UnpackParametersToHashtable()
        {
        }
    }

    public class MessageJoinAsyncGame : BaseMessage
    {
        /// <summary>
        /// Nothing reads these back, and Unpack is empty, so this class would not decode a received
        /// table.
        /// </summary>
        int gameID;
        string playerName;
        public MessageJoinAsyncGame(int GameID, string PlayerName)
        {
            gameID = GameID;
            playerName = PlayerName;
            messageType = BaseMessageType.joinAsyncGame;
            PackParametersToHashtable();
            Send();
        }

        /// <summary>
        /// These keys come from PhotonMessageParameterCodes rather than BaseParametrType, so the
        /// receiving side must look them up under those codes.
        /// </summary>
        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add(PhotonMessageParameterCodes.GameListID, gameID);
            MessageBody.Add(PhotonMessageParameterCodes.PlayerName, playerName);
        }

        public override void UnpackParametersToHashtable()
        {
            
        }
    }

    public class MessageAddFriend : BaseMessage
    {
        string myName;
        string friendToAddName;

        public MessageAddFriend(string MyName, string FriendToAddName)
        {
            myName = MyName;
            friendToAddName = FriendToAddName;
            messageType = BaseMessageType.addFriend;
            PackParametersToHashtable();
            Send();
        }

        /// <summary>
        /// The sender's own name goes under playerName and the friend's name under displayName,
        /// reusing two general keys for this pair.
        /// </summary>
        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add((byte)BaseParametrType.playerName, myName);
            MessageBody.Add((byte)BaseParametrType.displayName, friendToAddName);
        }

        public override void UnpackParametersToHashtable()
        {

        }
    }

    public class MessageSetFirstAsyncGameState : BaseMessage
    {
        int gameID;
        string gameState;

        public MessageSetFirstAsyncGameState(int GameID, string GameState)
        {
            gameID = GameID;
            gameState = GameState;
            messageType = BaseMessageType.setFirstAsyncGameState;
            PackParametersToHashtable();
            Send();
        }

        /// <summary>
        /// Mixes key sets: the game id uses PhotonMessageParameterCodes.GameListID, and the state
        /// string uses AsyncGameParameter.gameStates1.
        /// </summary>
        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add(PhotonMessageParameterCodes.GameListID, gameID);
            MessageBody.Add((byte)AsyncGameParameter.gameStates1, gameState);
            
        }

        public override void UnpackParametersToHashtable()
        {

        }
    }

    public class MessageSaveDebug : BaseMessage
    {
        string gameName;
        string data;
        string timestamp;

        public MessageSaveDebug(string GameName, string Data, string Timestamp)
        {
            gameName = GameName;
            data = Data;
            timestamp = Timestamp;
            messageType = BaseMessageType.saveGameDebug;
            PackParametersToHashtable();
            Send();
        }

        /// <summary>
        /// All three values are strings. The timestamp is sent in whatever format the caller gave
        /// it.
        /// </summary>
        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add((byte)BaseParametrType.gameName, gameName);
            MessageBody.Add((byte)BaseParametrType.data, data);
            MessageBody.Add((byte)BaseParametrType.timestamp, timestamp);
        }

        public override void UnpackParametersToHashtable()
        {

        }
    }

    public class MessageGetPlayerData : BaseMessage
    {
        /// <summary>
        /// The -1 and string.Empty starting values record which lookup the caller chose; Pack adds
        /// only the fields that differ from them.
        /// </summary>
        private int playerUniqueID = -1;
        private string playerName = string.Empty;
        public PlayerInfo playerInfo;

        public MessageGetPlayerData(int PlayerUniqueID)
        {
            playerUniqueID = PlayerUniqueID;
            messageType = BaseMessageType.getPlayerData;
            PackParametersToHashtable();
            Send();
        }

        public MessageGetPlayerData(string PlayerName)
        {
            playerName = PlayerName;
            messageType = BaseMessageType.getPlayerData;
            PackParametersToHashtable();
            Send();
        }

        public MessageGetPlayerData(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = BaseMessageType.getPlayerData;
            UnpackParametersToHashtable();
        }

        /// <summary>
        /// Example: new MessageGetPlayerData(7) sends { id: 7 }, while constructing it with a name
        /// sends { displayName: name } instead. An id of -1 or an empty name sends an empty body.
        /// </summary>
        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            if (playerUniqueID != -1)
                MessageBody.Add((byte)BaseParametrType.id, playerUniqueID);
            if (playerName != string.Empty)
                MessageBody.Add((byte)BaseParametrType.displayName, playerName);
        }

        public override void UnpackParametersToHashtable()
        {
            // The received table is handed whole to the PlayerInfo constructor instead of being
            // read key by key here.
            playerInfo = new PlayerInfo(MessageBody);
        }
    }

    public class MessageSaveGamesDebugGetList : BaseMessage
    {
        public List<SaveDebug> saveList;

        public MessageSaveGamesDebugGetList()
        {
            messageType = BaseMessageType.saveGamesDebugGetList;
            PackParametersToHashtable();
            Send();
        }

        public MessageSaveGamesDebugGetList(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = BaseMessageType.saveGamesDebugGetList;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();

        }

        public override void UnpackParametersToHashtable()
        {
            // The four arrays are parallel: index i of each describes one save. The loop length
            // comes from GameIds, so every other array must be at least that long or indexing
            // throws. For example, ids [3, 5] produce two SaveDebug entries, built from index 0
            // and index 1 of each array. The casts need exactly int[] and string[], and a missing
            // id array makes GameIds.Length throw.
            int[] GameIds = (int[])MessageBody[(byte)BaseParametrType.id];
            string[] gameNames = (string[])MessageBody[(byte)BaseParametrType.gameName];
            string[] gameData = (string[])MessageBody[(byte)BaseParametrType.data];
            string[] timestamps = (string[])MessageBody[(byte)BaseParametrType.timestamp];
            saveList = new List<SaveDebug>();
            for(int i = 0; i < GameIds.Length; i++)
            {
                saveList.Add(new SaveDebug(GameIds[i], timestamps[i], gameNames[i], gameData[i]));
            }
        }
    }

    public class MessageSetRoomParameters : BaseMessage
    {
        public Hashtable parameters;

        /// <summary>
        /// The caller's table is nested as one value under roomParameters rather than merged into
        /// MessageBody.
        /// </summary>
        public MessageSetRoomParameters(Hashtable MessageHashtable)
        {
            messageType = BaseMessageType.setRoomParameters;
            parameters = MessageHashtable;
            PackParametersToHashtable();
            Send();
        }

        /// <summary>
        /// The bool argument is never read. It only gives this receiving overload a signature
        /// distinct from the sending one, since both otherwise take a single Hashtable.
        /// </summary>
        public MessageSetRoomParameters(Hashtable MessageHashtable, bool DONTUSETHISCONSTRUCTOR)
        {
            MessageBody = MessageHashtable;
            messageType = BaseMessageType.setRoomParameters;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add((byte)BaseParametrType.roomParameters, parameters);   //v Hashtable ktora je v MessageBody sa bude nachadzat pod nazvom "parameters" to co je v parameters
        }

        public override void UnpackParametersToHashtable()
        {
            parameters = (Hashtable)MessageBody[(byte)BaseParametrType.roomParameters];
        }
    }

    public class MessageSetPlayerParameters : BaseMessage
    {
        public Hashtable parameters;
        public int serverPlayerIDToChange;

        /// <summary>
        /// The caller's table is nested whole, and the target player's server id is added beside
        /// it.
        /// </summary>
        public MessageSetPlayerParameters(int ServerPlayerIDToChange, Hashtable MessageHashtable)
        {
            messageType = BaseMessageType.setPlayerParameters;
            parameters = MessageHashtable;
            serverPlayerIDToChange = ServerPlayerIDToChange;
            PackParametersToHashtable();
            Send();
        }

        public MessageSetPlayerParameters(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = BaseMessageType.setPlayerParameters;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            // The nested table is stored under the literal key 54, and Unpack below reads the same
            // literal, so the two must change together. MessageRequestPlayerParameters also reads
            // this key.
            MessageBody.Add((byte)54, parameters);   //v Hashtable ktora je v MessageBody sa bude nachadzat pod nazvom "parameters" to co je v parameters
            MessageBody.Add((byte)BaseParametrType.playerId, serverPlayerIDToChange);
        }

        public override void UnpackParametersToHashtable()
        {
            parameters = (Hashtable)MessageBody[(byte)54];
            serverPlayerIDToChange = (int)MessageBody[(byte)BaseParametrType.playerId];
        }
    }

    public class MessageRequestPlayerParameters : BaseMessage
    {
        public Hashtable parameters;
        public int serverPlayerIDToChange;

        public MessageRequestPlayerParameters(int ServerPlayerIDToRequest)
        {
            messageType = BaseMessageType.requestPlayerParameters;
            serverPlayerIDToChange = ServerPlayerIDToRequest;
            PackParametersToHashtable();
            Send();
        }

        public MessageRequestPlayerParameters(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = BaseMessageType.requestPlayerParameters;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add((byte)BaseParametrType.playerId, serverPlayerIDToChange);
        }

        /// <summary>
        /// The request carries only the player id, but the Hashtable constructor also reads a
        /// parameters table from key 54. The table it parses therefore needs the same layout as a
        /// MessageSetPlayerParameters body, and a missing playerId throws when unboxed.
        /// </summary>
        public override void UnpackParametersToHashtable()
        {
            parameters = (Hashtable)MessageBody[(byte)54];
            serverPlayerIDToChange = (int)MessageBody[(byte)BaseParametrType.playerId];
        }
    }

    public class MessageGameFinished : BaseMessage
    {
        public int[] playersIDs;

        public MessageGameFinished(int[] PlayersIDs)
        {
            messageType = BaseMessageType.gameFinished;
            playersIDs = PlayersIDs;
            PackParametersToHashtable();
            Send();
        }

        public MessageGameFinished(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = BaseMessageType.gameFinished;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add((byte)BaseParametrType.playersIDArray, playersIDs); //IDcka hracov co hrali tu hru
            
        }

        public override void UnpackParametersToHashtable()
        {
            // The cast needs the received value to be an int[]; a missing entry leaves playersIDs
            // null rather than throwing.
            playersIDs = (int[])MessageBody[(byte)BaseParametrType.playersIDArray];
        }
    }

    public class MessageReconectRequest : BaseMessage
    {
        public string playerName;
        public int playerServerID;

        public MessageReconectRequest(string PlayerName, int PlayerServerID)
        {
            messageType = BaseMessageType.reconnectRequest;
            playerName = PlayerName;
            playerServerID = PlayerServerID;
            PackParametersToHashtable();
            Send();
        }

        public MessageReconectRequest(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = BaseMessageType.reconnectRequest;
            UnpackParametersToHashtable();
        }

        /// <summary>
        /// Name and server id travel under playerName and playerId, the same two keys
        /// MessageReconnectResponce packs alongside its result.
        /// </summary>
        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add((byte)BaseParametrType.playerName, playerName);
            MessageBody.Add((byte)BaseParametrType.playerId, playerServerID);
        }

        public override void UnpackParametersToHashtable()
        {
            playerName = (string)MessageBody[(byte)BaseParametrType.playerName];
            playerServerID = (int)MessageBody[(byte)BaseParametrType.playerId];
        }
    }

    public class MessageReconnectResponce : BaseMessage  //END OF RECONNECT PROCEDURE
    {
        public bool reconnectingAllowed;
        public string reconectingNotAllowedDesription;
        public Hashtable reconnectingData;
        public string playerName;
        public int playerServerId;

        /// <summary>
        /// Builds and sends the reply in one step from all five values.
        /// </summary>
        public MessageReconnectResponce(bool ReconnectingAllowed, string ReconectingNotAllowedDesription, Hashtable ReconnectingData, string PlayerName, int PlayerServerId)
        {
            
            messageType = BaseMessageType.reconnectingResponce;
            reconnectingAllowed = ReconnectingAllowed;
            reconectingNotAllowedDesription = ReconectingNotAllowedDesription;
            reconnectingData = ReconnectingData;
            playerServerId = PlayerServerId;
            playerName = PlayerName;
            PackParametersToHashtable();
            Send();
        }

        public MessageReconnectResponce(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = BaseMessageType.reconnectingResponce;
            UnpackParametersToHashtable();
        }

        /// <summary>
        /// Five entries, each read back by Unpack under the same key. reconnectingData is a nested
        /// Hashtable passed through as a single value. reconnectingAllowed and playerServerId throw
        /// on unpack if absent, because they are unboxed.
        /// </summary>
        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add((byte)BaseParametrType.reconnectingAllowed, reconnectingAllowed);
            MessageBody.Add((byte)BaseParametrType.reconnectingDescription, reconectingNotAllowedDesription);
            MessageBody.Add((byte)BaseParametrType.reconnectingData, reconnectingData);
            MessageBody.Add((byte)BaseParametrType.playerName, playerName);
            MessageBody.Add((byte)BaseParametrType.playerId, playerServerId);
        }

        public override void UnpackParametersToHashtable()
        {
            reconnectingAllowed = (bool)MessageBody[(byte)BaseParametrType.reconnectingAllowed];
            reconectingNotAllowedDesription = (string)MessageBody[(byte)BaseParametrType.reconnectingDescription];
            reconnectingData = (Hashtable)MessageBody[(byte)BaseParametrType.reconnectingData];
            playerName = (string)MessageBody[(byte)BaseParametrType.playerName];
            playerServerId = (int)MessageBody[(byte)BaseParametrType.playerId];
        }
    }

    public class MessageDCVote : BaseMessage
    {

        public string votedPlayerName;

        public MessageDCVote(string VotedPlayerName)
        {
            messageType = BaseMessageType.dcVote;
            votedPlayerName = VotedPlayerName;
            PackParametersToHashtable();
            Send();
        }

        public MessageDCVote(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = BaseMessageType.dcVote;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            // The voted player is identified by name, under the general playerName key.
            MessageBody.Add((byte)BaseParametrType.playerName, votedPlayerName);
        }

        public override void UnpackParametersToHashtable()
        {
            votedPlayerName = (string)MessageBody[(byte)BaseParametrType.playerName];
        }
    }

    public class MessageChatMessage : BaseMessage
    {

        public string messageText;
        
        public MessageChatMessage(string MessageText)
        {
            messageType = BaseMessageType.chatMessage;
            messageText = MessageText;
            PackParametersToHashtable();
            Send();
        }

        public MessageChatMessage(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = BaseMessageType.chatMessage;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            // Only the text is packed; the sender's identity is not part of the body.
            MessageBody.Add((byte)BaseParametrType.chatText, messageText);
        }

        public override void UnpackParametersToHashtable()
        {
            // A missing chatText entry leaves messageText null rather than throwing.
            messageText = (string)MessageBody[(byte)BaseParametrType.chatText];
        }
    }

    public class MessagePlayerImageIDRequest : BaseMessage
    {
        public string playerDisplayName;
        public int imageID;

        public MessagePlayerImageIDRequest(int originPlayerID, string PlayerDisplayName)
        {
            messageType = BaseMessageType.playerImageIDRequest;
            OriginPlayerID = originPlayerID;
            playerDisplayName = PlayerDisplayName;
            PackParametersToHashtable();
            Send();
        }

        public MessagePlayerImageIDRequest(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = BaseMessageType.playerImageIDRequest;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add((byte)BaseParametrType.playerId, OriginPlayerID);
            MessageBody.Add((byte)BaseParametrType.playerName, playerDisplayName);
        }

        /// <summary>
        /// Pack sends OriginPlayerID and the display name, while this reads the name plus an
        /// imageID that Pack never adds. The Hashtable constructor therefore fits only a table that
        /// carries imageID: a missing one throws when unboxed, and OriginPlayerID is not read back.
        /// </summary>
        public override void UnpackParametersToHashtable()
        {
            playerDisplayName = (string)MessageBody[(byte)BaseParametrType.playerName];
            imageID = (int)MessageBody[(byte)BaseParametrType.imageID];
        }
    }

    public class MessageRegister : BaseMessage
    {
        public string email;
        public string password;
        public string displayName;

        public MessageRegister(string Email, string Password, string DisplayName)
        {
            email = Email;
            password = Password;
            displayName = DisplayName;
            messageType = BaseMessageType.register;
            PackParametersToHashtable();
            Send();
        }

        public override void PackParametersToHashtable()
        {
            // Uses the same email and password keys as MessageLogin, plus displayName.
            MessageBody = new Hashtable();
            MessageBody.Add((byte)BaseParametrType.email, email);
            MessageBody.Add((byte)BaseParametrType.password, password);
            MessageBody.Add((byte)BaseParametrType.displayName, displayName);
        }

        public override void UnpackParametersToHashtable()
        {
            email = (string)MessageBody[(byte)BaseParametrType.email];
            password = (string)MessageBody[(byte)BaseParametrType.password];
            displayName = (string)MessageBody[(byte)BaseParametrType.displayName];
        }
    }

    public class MessageRequestRoomParameters : BaseMessage
    {
        /// <summary>
        /// The body is empty; the message type alone asks for the room parameters.
        /// </summary>
        public MessageRequestRoomParameters()
        {
            messageType = BaseMessageType.requestRoomParameters;
            PackParametersToHashtable();
            Send();
        }

        public MessageRequestRoomParameters(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = BaseMessageType.requestRoomParameters;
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

    public class MessageLoginResponce : BaseMessage 
    {
        public int loginSuccesfull;
        public string playerName;

        public MessageLoginResponce(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = BaseMessageType.loginResponce;
            UnpackParametersToHashtable();
        }

        /// <summary>
        /// Pack is empty and never creates MessageBody, so this class is only ever built from a
        /// received table.
        /// </summary>
        public override void PackParametersToHashtable()
        {

        }

        public override void UnpackParametersToHashtable()
        {
            // Unlike registerSuccesfull, the login result is an int, so the sender must put an int
            // under LoginSuccesfull or the unbox throws.
            loginSuccesfull = (int)MessageBody[(byte)BaseParametrType.LoginSuccesfull];
            playerName = (string)MessageBody[(byte)BaseParametrType.playerName];
        }
    }

    public class MessagePlayerReady : BaseMessage 
    {
        /// <summary>
        /// Sends at once with an empty body; readiness is carried by the message type.
        /// </summary>
        public MessagePlayerReady()
        {
            messageType = BaseMessageType.playerReady;
            PackParametersToHashtable();
            Send();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
        }

        public override void UnpackParametersToHashtable()
        {
            
        }
    }

}
