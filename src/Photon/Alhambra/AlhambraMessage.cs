/*
 * Converts game actions to Photon messages and back. Each message holds its fields and a Hashtable
 * body. A constructor given values fills the fields, packs them into a new body and sends it at
 * once. A constructor given a received Hashtable keeps it as the body and unpacks the fields from
 * it. Send passes messageType, cast to a byte, with the body to photonClinet.
 */
using System.Collections;

namespace Photon.Alhambra
{
    public abstract class AlhambraMessage
    {

        public int OriginPlayerID;
        protected Hashtable MessageBody;

        protected MessageType messageType;
        public abstract void PackParametersToHashtable();
        public abstract void UnpackParametersToHashtable();

        protected AlhambraMessage()
        {

        }
        public void Send()
        {
            PhotonMessageClasses.instance.photonClinet.SendMessage((byte)messageType, MessageBody);
        }
    }

    public class MessageSendInit : AlhambraMessage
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
            // The body must hold an int under Seed and an int[] under PlayersOrder; a missing key
            // or any other type makes these casts throw.
            Seed = (int)MessageBody[AlhambraParameterCodes.Seed];
            PlayersOrder = (int[])MessageBody[AlhambraParameterCodes.PlayersOrder];
        }
    }

    // the player ends his turn (MessageType.EndRound); it carries only the sender
    public class MessageEndTurn : AlhambraMessage
    {
        public MessageEndTurn(int playerId)
        {
            this.OriginPlayerID = playerId;
            this.messageType = MessageType.EndRound;
            PackParametersToHashtable();
            Send();
        }

        //consturctor called after geting message, changes hashtable to message class
        public MessageEndTurn(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.EndRound;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            // The key is cast to byte both here and in Unpack, because a boxed byte and a boxed
            // int of the same value are different Hashtable keys.
            MessageBody.Add((byte)(ByteParameters.OriginPlayerID), OriginPlayerID);
        }

        public override void UnpackParametersToHashtable()
        {
            OriginPlayerID = (int)MessageBody[(byte)(ByteParameters.OriginPlayerID)];
        }
    }
}
