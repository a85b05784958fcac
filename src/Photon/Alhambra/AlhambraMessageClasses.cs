/*
 * Defines the Alhambra game messages, each sent as a Hashtable keyed by ByteParameters values cast
 * to byte. Every class has two constructors. One takes the move's values, stores them, fills
 * MessageBody through PackParametersToHashtable and then calls Send, so building the object is
 * what sends it. The other takes a received Hashtable and fills the fields back through
 * UnpackParametersToHashtable. A key written in Pack must be read in Unpack under the same key and
 * with the same type, or the cast on receipt throws.
 */
using System.Collections;
using UnityEngine;

namespace Photon.Alhambra
{//ALHAMBRA

    /// <summary>
    /// Carries the building ID, the list of money IDs paid and the isClipboard flag, plus
    /// OriginPlayerID from the base class.
    /// </summary>
    public class MessageBuy : AlhambraMessage
    {
        public int BuildingId;
        public int[] MoneyIdList;
        public bool isClipboard;

        /// <summary>
        /// The fields are set before PackParametersToHashtable because Pack reads them to build
        /// MessageBody, and Send runs only after that. Constructing a MessageBuy this way therefore
        /// sends it at once.
        /// </summary>
        public MessageBuy(int playerId, int buildingId, bool IsClipboard, int[] moneyIdList)
        {
            this.BuildingId = buildingId;
            this.OriginPlayerID = playerId;
            this.MoneyIdList = moneyIdList;
            this.isClipboard = IsClipboard;
            this.messageType = MessageType.buy;
            PackParametersToHashtable();
            Send();
        }

        //consturctor called after geting message, changes hashtable to message class
        public MessageBuy(Hashtable MessageHashtable)
        {
            // The received table is kept as MessageBody, and messageType is set here by hand,
            // because nothing in the table is read to find the type.
            MessageBody = MessageHashtable;
            messageType = MessageType.buy;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            // A fresh Hashtable on each call, so packing again does not hit duplicate keys.
            // Hashtable.Add would throw ArgumentException if two ByteParameters members cast to
            // the same byte.
            MessageBody = new Hashtable();
            MessageBody.Add((byte)(ByteParameters.OriginPlayerID), OriginPlayerID);
            MessageBody.Add((byte)(ByteParameters.BuildingId), BuildingId);
            // The array goes in as int[], and the receiving side casts it straight back to int[].
            MessageBody.Add((byte)(ByteParameters.MoneyIdList), MoneyIdList);
            MessageBody.Add((byte)(ByteParameters.IsClipboard), isClipboard);
        }

        public override void UnpackParametersToHashtable()
        {
            // A missing int or bool key gives null from the Hashtable indexer, and unboxing that
            // throws NullReferenceException. A missing MoneyIdList only leaves the field null,
            // because casting null to int[] succeeds.
            BuildingId = (int)MessageBody[(byte)(ByteParameters.BuildingId)];
            OriginPlayerID = (int)MessageBody[(byte)(ByteParameters.OriginPlayerID)];
            MoneyIdList = (int[])MessageBody[(byte)(ByteParameters.MoneyIdList)];
            isClipboard = (bool)MessageBody[(byte)(ByteParameters.IsClipboard)];
        }
    }

    /// <summary>
    /// Carries only the building ID and the sender, under the clipboardIn code.
    /// </summary>
    public class MessageClipboardIn : AlhambraMessage
    {
        public int BuildingId;

        public MessageClipboardIn(int playerId, int buildingId)
        {
            this.BuildingId = buildingId;
            this.OriginPlayerID = playerId;
            this.messageType = MessageType.clipboardIn;
            PackParametersToHashtable();
            Send();
        }

        //consturctor called after geting message, changes hashtable to message class
        public MessageClipboardIn(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.clipboardIn;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add((byte)(ByteParameters.OriginPlayerID), OriginPlayerID);
            MessageBody.Add((byte)(ByteParameters.BuildingId), BuildingId);
        }

        public override void UnpackParametersToHashtable()
        {
            BuildingId = (int)MessageBody[(byte)(ByteParameters.BuildingId)];
            OriginPlayerID = (int)MessageBody[(byte)(ByteParameters.OriginPlayerID)];
        }
    }

    public class MessageClipboardOut : AlhambraMessage
    {
        public int BuildingId;
        public int PositionX;
        public int PositionY;

        /// <summary>
        /// The Vector2 coordinates are cast to int, which drops the fraction toward zero. For
        /// example, a position of (2.7, -1.3) is sent as PositionX 2 and PositionY -1.
        /// </summary>
        public MessageClipboardOut(int playerId, int buildingId, Vector2 buildingPosition)
        {
            this.BuildingId = buildingId;
            this.OriginPlayerID = playerId;
            this.PositionX = (int)buildingPosition.x;
            this.PositionY = (int)buildingPosition.y;
            this.messageType = MessageType.clipboardOut;
            PackParametersToHashtable();
            Send();
        }

        //consturctor called after geting message, changes hashtable to message class
        public MessageClipboardOut(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.clipboardOut;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add((byte)(ByteParameters.OriginPlayerID), OriginPlayerID);
            MessageBody.Add((byte)(ByteParameters.BuildingId), BuildingId);
            MessageBody.Add((byte)(ByteParameters.PositionX), PositionX);
            MessageBody.Add((byte)(ByteParameters.PositionY), PositionY);
        }

        public override void UnpackParametersToHashtable()
        {
            BuildingId = (int)MessageBody[(byte)(ByteParameters.BuildingId)];
            OriginPlayerID = (int)MessageBody[(byte)(ByteParameters.OriginPlayerID)];
            PositionX = (int)MessageBody[(byte)(ByteParameters.PositionX)];
            PositionY = (int)MessageBody[(byte)(ByteParameters.PositionY)];
        }
    }

    /// <summary>
    /// Carries two building IDs and the sender under the clipboardSwitch code.
    /// </summary>
    public class MessageClipboardSwitch : AlhambraMessage
    {
        public int BuildingId1;
        public int BuildingId2;

        public MessageClipboardSwitch(int playerId, int buildingId1, int buildingId2)
        {
            this.BuildingId1 = buildingId1;
            this.BuildingId2 = buildingId2;
            this.OriginPlayerID = playerId;
            this.messageType = MessageType.clipboardSwitch;
            PackParametersToHashtable();
            Send();
        }

        //consturctor called after geting message, changes hashtable to message class
        public MessageClipboardSwitch(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.clipboardSwitch;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add((byte)(ByteParameters.OriginPlayerID), OriginPlayerID);
            // The first building reuses the BuildingId key and the second uses Building2Id. Unpack
            // reads them under those same keys, which keeps the pair in order.
            MessageBody.Add((byte)(ByteParameters.BuildingId), BuildingId1);
            MessageBody.Add((byte)(ByteParameters.Building2Id), BuildingId2);
        }

        public override void UnpackParametersToHashtable()
        {
            BuildingId1 = (int)MessageBody[(byte)(ByteParameters.BuildingId)];
            BuildingId2 = (int)MessageBody[(byte)(ByteParameters.Building2Id)];
            OriginPlayerID = (int)MessageBody[(byte)(ByteParameters.OriginPlayerID)];
            return;
        }
    }

    /// <summary>
    /// Carries the sender and the list of money IDs taken. As in MessageBuy, a missing list unpacks
    /// as null rather than throwing.
    /// </summary>
    public class MessageTakeMoney : AlhambraMessage
    {
        public int[] MoneyIdList;

        public MessageTakeMoney(int playerId, int[] moneyIdList)
        {
            this.MoneyIdList = moneyIdList;
            this.OriginPlayerID = playerId;
            this.messageType = MessageType.takeMoney;
            PackParametersToHashtable();
            Send();
        }

        //consturctor called after geting message, changes hashtable to message class
        public MessageTakeMoney(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.takeMoney;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add((byte)(ByteParameters.OriginPlayerID), OriginPlayerID);
            MessageBody.Add((byte)(ByteParameters.MoneyIdList), MoneyIdList);
        }

        public override void UnpackParametersToHashtable()
        {
            MoneyIdList = (int[])MessageBody[(byte)(ByteParameters.MoneyIdList)];
            OriginPlayerID = (int)MessageBody[(byte)(ByteParameters.OriginPlayerID)];
        }
    }

    /// <summary>
    /// Same fields and keys as MessageClipboardOut, with the same int truncation of the position;
    /// only messageType tells the two apart.
    /// </summary>
    public class MessageMoveBought : AlhambraMessage
    {
        public int BuildingId;
        public int PositionX;
        public int PositionY;

        public MessageMoveBought(int playerId, int buildingId, Vector2 buildingPosition)
        {
            this.BuildingId = buildingId;
            this.OriginPlayerID = playerId;
            this.PositionX = (int)buildingPosition.x;
            this.PositionY = (int)buildingPosition.y;
            this.messageType = MessageType.moveBought;
            PackParametersToHashtable();
            Send();
        }

        //consturctor called after geting message, changes hashtable to message class
        public MessageMoveBought(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.moveBought;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add((byte)(ByteParameters.OriginPlayerID), OriginPlayerID);
            MessageBody.Add((byte)(ByteParameters.BuildingId), BuildingId);
            MessageBody.Add((byte)(ByteParameters.PositionX), PositionX);
            MessageBody.Add((byte)(ByteParameters.PositionY), PositionY);
        }

        public override void UnpackParametersToHashtable()
        {
            BuildingId = (int)MessageBody[(byte)(ByteParameters.BuildingId)];
            OriginPlayerID = (int)MessageBody[(byte)(ByteParameters.OriginPlayerID)];
            PositionX = (int)MessageBody[(byte)(ByteParameters.PositionX)];
            PositionY = (int)MessageBody[(byte)(ByteParameters.PositionY)];
        }
    }

}//ENDALHAMBRA
