/*
 * Defines the Airlines game messages that AirlinesMessagesClasses dispatches, built on the same
 * pattern as the Razzia messages. An abstract base holds the sender id, the message type and the
 * Hashtable body, and each message gets its own subclass. Constructing with game values packs them
 * under PhotonMessageParameterCodes.PlayerId and AirlinesParameterCodes keys and sends immediately
 * through the shared Photon client. Constructing with a received Hashtable unpacks the same keys
 * back into public fields for the event handlers.
 */
using System.Collections;
using UnityEngine;

namespace Photon.RushBros
{
    public abstract class AirlinesMessage
    {

        public int OriginPlayerID;
        /// <summary>
        /// Filled by packing before Send or taken from the received event; unpacking only reads it.
        /// </summary>
        protected Hashtable MessageBody;

        protected MessageType messageType;
        public abstract void PackParametersToHashtable();
        public abstract void UnpackParametersToHashtable();

        protected AirlinesMessage()
        {

        }
        public void Send()
        {
            // messageType becomes the byte event code; the receiver casts it back to MessageType,
            // so its values must fit in 0 to 255.
            PhotonMessageClasses.instance.photonClinet.SendMessage((byte)messageType, MessageBody);
        }
    }

    public class MessageSendInit : AirlinesMessage
    {
        public int Seed;
        public int[] PlayersOrder;

        /// <summary>
        /// Receive-only: packing is empty and the fields are read under AlhambraParameterCodes
        /// keys, where a missing Seed throws on unboxing and a missing PlayersOrder leaves null.
        /// </summary>
        public MessageSendInit(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.sendInit;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
        }

        public override void UnpackParametersToHashtable()
        {
            Seed = (int)MessageBody[AlhambraParameterCodes.Seed];
            PlayersOrder = (int[])MessageBody[AlhambraParameterCodes.PlayersOrder];
        }
    }
    public class MessageSetupPhase: AirlinesMessage
    {
        public int[] clorArrayToHand;
        public int[] colorArrayToTable;

        /// <summary>
        /// Sends two separate colour arrays under two keys; each must be unpacked under the same
        /// key it was packed with, or the hand and table arrays would swap or come back null.
        /// </summary>
        public MessageSetupPhase(int playerId, int[] ColorArrayToHand, int[] ColorArrayToTable)
        {
            messageType = MessageType.setupPhase;
            OriginPlayerID = playerId;
            clorArrayToHand = ColorArrayToHand;
            colorArrayToTable = ColorArrayToTable;
            PackParametersToHashtable();
            Send();
        }

        public MessageSetupPhase(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.setupPhase;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add(PhotonMessageParameterCodes.PlayerId, OriginPlayerID);
            MessageBody.Add(AirlinesParameterCodes.ClorArrayToHand, clorArrayToHand);
            MessageBody.Add(AirlinesParameterCodes.ColorArrayToTable, colorArrayToTable);
        }

        public override void UnpackParametersToHashtable()
        {
            // A missing PlayerId throws on unboxing, while a missing array entry just comes back
            // null.
            OriginPlayerID = (int)MessageBody[PhotonMessageParameterCodes.PlayerId];
            clorArrayToHand = (int[])MessageBody[AirlinesParameterCodes.ClorArrayToHand];
            colorArrayToTable = (int[])MessageBody[AirlinesParameterCodes.ColorArrayToTable];
        }
    }

    public class MessageBonus : AirlinesMessage
    {
        public int color;
        public MessageBonus(int playerId, int Color)
        {
            OriginPlayerID = playerId;
            color= Color;
            messageType = MessageType.bonus;
            PackParametersToHashtable();
            Send();
        }

        public MessageBonus(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.bonus;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add(PhotonMessageParameterCodes.PlayerId, OriginPlayerID);
            MessageBody.Add(AirlinesParameterCodes.Color, color);
        }

        public override void UnpackParametersToHashtable()
        {
            OriginPlayerID = (int)MessageBody[PhotonMessageParameterCodes.PlayerId];
            color = (int)MessageBody[AirlinesParameterCodes.Color];
        }
    }

    public class MessageBuyPlane: AirlinesMessage
    {
        public int color;
        public int nodeId;
        public MessageBuyPlane(int playerId, int Color, int NodeId)
        {
            OriginPlayerID = playerId;
            color = Color;
            nodeId = NodeId;
            messageType = MessageType.buyPlane;
            PackParametersToHashtable();
            Send();
        }

        public MessageBuyPlane(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.buyPlane;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add(PhotonMessageParameterCodes.PlayerId, OriginPlayerID);
            MessageBody.Add(AirlinesParameterCodes.Color, color);
            // The node id goes under its own NodeID key next to the colour, so one message
            // delivers both values to the buyPlane handler.
            MessageBody.Add(AirlinesParameterCodes.NodeID, nodeId);
        }

        public override void UnpackParametersToHashtable()
        {
            OriginPlayerID = (int)MessageBody[PhotonMessageParameterCodes.PlayerId];
            color = (int) MessageBody[AirlinesParameterCodes.Color];
            nodeId = (int)MessageBody[AirlinesParameterCodes.NodeID];
        }
    }

    public class MessageTakeCard : AirlinesMessage
    {
        public int color;
        public MessageTakeCard(int playerId, int Color)
        {
            color = Color;
            OriginPlayerID = playerId;
            messageType = MessageType.takeCard;
            PackParametersToHashtable();
            Send();
        }

        public MessageTakeCard(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.takeCard;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add(PhotonMessageParameterCodes.PlayerId, OriginPlayerID);
            MessageBody.Add(AirlinesParameterCodes.Color, color);
        }

        public override void UnpackParametersToHashtable()
        {
            // Colour is read before the player id here, unlike the other classes; the order is
            // irrelevant because each read is an independent key lookup.
            color = (int)MessageBody[AirlinesParameterCodes.Color];
            OriginPlayerID = (int)MessageBody[PhotonMessageParameterCodes.PlayerId];
        }
    }
}
