/*
 * Game actions of one player as network messages, each a subclass of AirlinesMessage with one
 * constructor for each direction. The constructor taking the player id (and colour) stores them,
 * packs them into a new Hashtable body and calls Send at once, so creating the object sends the
 * message. The constructor taking a Hashtable wraps a received body and reads the fields back from
 * it. Every body carries the sender under PhotonMessageParameterCodes.PlayerId, and the two card
 * messages add the colour under AirlinesParameterCodes.Color.
 */
using System.Collections;

namespace Photon.RushBros
{
    // plays a share card of the given colour, read as MessageTakeCard's colour
    public class MessageActivateCard : AirlinesMessage
    {
        public int color;
        /// <summary>
        /// Creating this object sends the message, and the order matters: Send is called only after
        /// packing has built the body from color and the player id.
        /// </summary>
        public MessageActivateCard(int playerId, int Color)
        {
            color = Color;
            OriginPlayerID = playerId;
            messageType = MessageType.activateCard;
            PackParametersToHashtable();
            Send();
        }

        /// <summary>
        /// Used on receipt; messageType is set here because the packed body holds only the player
        /// id and the colour.
        /// </summary>
        public MessageActivateCard(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.activateCard;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            // A new Hashtable is made on each call, so packing twice adds no key twice, which Add
            // would throw on.
            MessageBody = new Hashtable();
            MessageBody.Add(PhotonMessageParameterCodes.PlayerId, OriginPlayerID);
            MessageBody.Add(AirlinesParameterCodes.Color, color);
        }

        public override void UnpackParametersToHashtable()
        {
            // Both keys must be present and hold boxed ints: a missing key unboxes null and
            // throws, and any other type throws an InvalidCastException.
            color = (int)MessageBody[AirlinesParameterCodes.Color];
            OriginPlayerID = (int)MessageBody[PhotonMessageParameterCodes.PlayerId];
        }
    }

    // changes a share card of the given colour for Air Abaccus, read as MessageTakeCard's colour
    public class MessageChangeToAirArbaccus : AirlinesMessage
    {
        public int color;
        public MessageChangeToAirArbaccus(int playerId, int Color)
        {
            color = Color;
            OriginPlayerID = playerId;
            messageType = MessageType.changeForAirAbaccus;
            PackParametersToHashtable();
            Send();
        }

        public MessageChangeToAirArbaccus(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            // The body layout is the same as MessageActivateCard's; only the message type,
            // changeForAirAbaccus, tells the two apart.
            messageType = MessageType.changeForAirAbaccus;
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
            color = (int)MessageBody[AirlinesParameterCodes.Color];
            OriginPlayerID = (int)MessageBody[PhotonMessageParameterCodes.PlayerId];
        }
    }

    // the player takes money; it carries only the sender
    public class MessageTakeMoney : AirlinesMessage
    {
        public MessageTakeMoney(int playerId)
        {
            OriginPlayerID = playerId;
            messageType = MessageType.takeMoney;
            PackParametersToHashtable();
            Send();
        }

        public MessageTakeMoney(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.takeMoney;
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

    // the player ends his turn; it carries only the sender
    public class MessageEndTurn : AirlinesMessage
    {
        /// <summary>
        /// This is separate from Photon.Alhambra.MessageEndTurn, which uses another key and message
        /// type; the namespace a file imports decides which one it gets.
        /// </summary>
        public MessageEndTurn(int playerId)
        {
            OriginPlayerID = playerId;
            messageType = MessageType.endTurn;
            PackParametersToHashtable();
            Send();
        }

        public MessageEndTurn(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.endTurn;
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
}
