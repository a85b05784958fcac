/*
 * Defines the Razzia game messages on a shared abstract base. Each sending constructor stores its
 * arguments in public fields, sets messageType, packs the fields into a new MessageBody and calls
 * Send, which hands the type as a byte and the body to the shared Photon client. Each receiving
 * constructor keeps the incoming Hashtable and unpacks it back into the same fields.
 * RazziaMessagesClasses builds the receiving forms when a code arrives, so the key a field is
 * packed under must match the key it is unpacked from.
 */
using System.Collections;

namespace Photon.Razzia
{
    public abstract class RazziaMessage
    {

        public int OriginPlayerID;
        /// <summary>
        /// Built by PackParametersToHashtable on the sending side or taken from the network on the
        /// receiving side; Send reads it as it stands, so packing must come before Send.
        /// </summary>
        protected Hashtable MessageBody;

        protected MessageType messageType;
        public abstract void PackParametersToHashtable();
        public abstract void UnpackParametersToHashtable();

        protected RazziaMessage()
        {

        }
        /// <summary>
        /// The enum is narrowed to a byte for the wire and cast back to MessageType by the
        /// receiving dispatcher, so MessageType values must stay within 0 to 255 for that round
        /// trip to give back the same type.
        /// </summary>
        public void Send()
        {
            PhotonMessageClasses.instance.photonClinet.SendMessage((byte)messageType, MessageBody);
        }
    }

    /// <summary>
    /// Receive-only: there is no sending constructor and packing does nothing.
    /// </summary>
    public class MessageSendInit : RazziaMessage
    {
        public int Seed;
        public int[] PlayersOrder;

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
            // The seed and player order are read under AlhambraParameterCodes keys, so a sender
            // must use those keys. Unboxing a missing Seed throws, while a missing PlayersOrder
            // just leaves the field null.
            Seed = (int)MessageBody[AlhambraParameterCodes.Seed];
            PlayersOrder = (int[])MessageBody[AlhambraParameterCodes.PlayersOrder];
        }
    }
    public class MessageCallCardFromStack : RazziaMessage
    {
        public int stackNumber;
        
        public MessageCallCardFromStack(int NetworkPlayerId, int StackNumber)
        {
            // Fields are set before packing because PackParametersToHashtable reads them, and
            // packing precedes Send so the body exists when it goes out.
            messageType = MessageType.CallCardFromStack;
            OriginPlayerID = NetworkPlayerId;
            stackNumber = StackNumber;
            PackParametersToHashtable();
            Send();
        }

        public MessageCallCardFromStack(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.CallCardFromStack;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            // Every Razzia body carries the sender id under PlayerId, which the unpack reads back
            // into OriginPlayerID.
            MessageBody.Add(PhotonMessageParameterCodes.PlayerId, OriginPlayerID);
            MessageBody.Add(RazziaParameterCodes.StackNumber, stackNumber);
        }

        public override void UnpackParametersToHashtable()
        {
            // Unboxing requires boxed ints: a missing key throws NullReferenceException and a
            // value stored as another numeric type throws InvalidCastException.
            OriginPlayerID = (int)MessageBody[PhotonMessageParameterCodes.PlayerId];
            stackNumber = (int)MessageBody[RazziaParameterCodes.StackNumber];
        }
    }

    public class MessageCallCheckToAuction : RazziaMessage
    {
        public int checkId;

        public MessageCallCheckToAuction(int playerId, int CheckId)
        {
            OriginPlayerID = playerId;
            checkId = CheckId;
            messageType = MessageType.CallCheckToAuction;
            PackParametersToHashtable();
            Send();
        }

        public MessageCallCheckToAuction(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.CallCheckToAuction;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add(PhotonMessageParameterCodes.PlayerId, OriginPlayerID);
            MessageBody.Add(RazziaParameterCodes.CheckId, checkId);
        }

        public override void UnpackParametersToHashtable()
        {
            OriginPlayerID = (int)MessageBody[PhotonMessageParameterCodes.PlayerId];
            checkId = (int)MessageBody[RazziaParameterCodes.CheckId];
        }
    }

    public class MessageCallPass : RazziaMessage
    {
        /// <summary>
        /// Carries only the sender id, so the body holds a single PlayerId entry.
        /// </summary>
        public MessageCallPass(int playerId)
        {
            OriginPlayerID = playerId;
            messageType = MessageType.CallPass;
            PackParametersToHashtable();
            Send();
        }

        public MessageCallPass(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.CallPass;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add(PhotonMessageParameterCodes.PlayerId, OriginPlayerID);
        }

        public override void UnpackParametersToHashtable()
        {
            OriginPlayerID = (int)MessageBody[PhotonMessageParameterCodes.PlayerId];
        }
    }

    public class MessageCallThiefExchangeForTablesCard: RazziaMessage
    {
        public int color;

        public MessageCallThiefExchangeForTablesCard(int playerId, int Color)
        {
            OriginPlayerID = playerId;
            color = Color;
            messageType = MessageType.CallThiefExchangeForTablesCard;
            PackParametersToHashtable();
            Send();
        }

        public MessageCallThiefExchangeForTablesCard(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.CallThiefExchangeForTablesCard;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add(PhotonMessageParameterCodes.PlayerId, OriginPlayerID);
            // The colour is a plain int under RazziaParameterCodes.Color, read back with the same
            // key on the receiving side.
            MessageBody.Add(RazziaParameterCodes.Color, color);
        }

        public override void UnpackParametersToHashtable()
        {
            OriginPlayerID = (int)MessageBody[PhotonMessageParameterCodes.PlayerId];
            color = (int)MessageBody[RazziaParameterCodes.Color];
        }
    }

    public class MessageCallAuction : RazziaMessage
    {
        public int[] colorArray;
        public MessageCallAuction(int playerId, int[] ColorArray)
        {
            OriginPlayerID = playerId;
            colorArray = ColorArray;
            messageType = MessageType.CallAuction;
            PackParametersToHashtable();
            Send();
        }

        public MessageCallAuction(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.CallAuction;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add(PhotonMessageParameterCodes.PlayerId, OriginPlayerID);
            // The array is put into the body as the caller passed it, and the receiver reads it
            // back with an array cast, so a missing entry yields null rather than throwing.
            MessageBody.Add(RazziaParameterCodes.ColorArray, colorArray);
        }

        public override void UnpackParametersToHashtable()
        {
            OriginPlayerID = (int)MessageBody[PhotonMessageParameterCodes.PlayerId];
            colorArray = (int[])MessageBody[RazziaParameterCodes.ColorArray];
        }
    }
}
