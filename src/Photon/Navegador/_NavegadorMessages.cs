using System.Collections;
using Photon.Navegador;

namespace Photon.Navegador
{
    public class MessageColony : NavegadorMessage   //zasedenie kolonie
    {
             
        public int colonyNr;

        public MessageColony(int playerId, int ColonyNumber)
        {
            colonyNr = ColonyNumber;
            messageType = MessageType.colony;
            OriginPlayerID = playerId;
            PackParametersToHashtable();
            Send();
        }

        public MessageColony(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.colony;
            UnpackParametersToHashtable();
        }
 
        public override void PackParametersToHashtable()
        {

            MessageBody = new Hashtable();
            MessageBody.Add((byte)159, OriginPlayerID);

            MessageBody.Add((byte)177, colonyNr);
        }

        public override void UnpackParametersToHashtable()
        {
            OriginPlayerID = (int)MessageBody[(byte)159];
            colonyNr = (int)MessageBody[(byte)177];
        }

    }

    public class MessagePrivilage : NavegadorMessage
    {

        public string privilageNr;
        public MessagePrivilage(int playerId, string PrivilageNr)
        {
            privilageNr = PrivilageNr;
            messageType = MessageType.privilage;
            OriginPlayerID = playerId;
            PackParametersToHashtable();
            Send();
        }

        public MessagePrivilage(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.privilage;
            UnpackParametersToHashtable();
        }
 
        public override void PackParametersToHashtable()
        {

            MessageBody = new Hashtable();
            MessageBody.Add((byte)159, OriginPlayerID);

            MessageBody.Add((byte)178, privilageNr);

        }

        public override void UnpackParametersToHashtable()
        {
            OriginPlayerID = (int)MessageBody[(byte)159];
            privilageNr = (string)MessageBody[(byte)178];
        }

    }

    public class MessageShips : NavegadorMessage
    {

        public bool addRemoveShip;
        public bool okResetShips;
        public MessageShips(int playerId, bool AddRemoveShip, bool OkResetShips)
        {
            addRemoveShip = AddRemoveShip;
            okResetShips = OkResetShips;
            messageType = MessageType.ships;
            OriginPlayerID = playerId;
            PackParametersToHashtable();
            Send();
        }

        public MessageShips(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.ships;
            UnpackParametersToHashtable();
        }
 
        public override void PackParametersToHashtable()
        {

            MessageBody = new Hashtable();
            MessageBody.Add((byte)159, OriginPlayerID);

            MessageBody.Add((byte)179, addRemoveShip);
            MessageBody.Add((byte)180, okResetShips);

        }

        public override void UnpackParametersToHashtable()
        {
            OriginPlayerID = (int)MessageBody[(byte)159];
            addRemoveShip = (bool)MessageBody[(byte)179];
            okResetShips = (bool)MessageBody[(byte)180];
        }

    }

    public class MessageTakeShip : NavegadorMessage
    {

        public int takeShipNr;
        public int takeShipDestination;
        public MessageTakeShip(int playerId, int TakeShipNr, int TakeShipDestination)
        {
            takeShipNr = TakeShipNr;
            takeShipDestination = TakeShipDestination;
            messageType = MessageType.takeShip;
            OriginPlayerID = playerId;
            PackParametersToHashtable();
            Send();
        }

        public MessageTakeShip(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.takeShip;
            UnpackParametersToHashtable();
        }
 
        public override void PackParametersToHashtable()
        {

            MessageBody = new Hashtable();
            MessageBody.Add((byte)159, OriginPlayerID);

            MessageBody.Add((byte)181, takeShipNr);
            MessageBody.Add((byte)186, takeShipDestination);
        }

        public override void UnpackParametersToHashtable()
        {
            OriginPlayerID = (int)MessageBody[(byte)159];
            takeShipNr = (int)MessageBody[(byte)181];
            takeShipDestination = (int)MessageBody[(byte)186];
        }

    }

    public class MessageKingPrivilage : NavegadorMessage
    {

        public int kingsPrivilageNr;

        public MessageKingPrivilage(int playerId, int KingsPrivilageNr)
        {
            kingsPrivilageNr = KingsPrivilageNr;
            messageType = MessageType.kingPrivilage;
            OriginPlayerID = playerId;
            PackParametersToHashtable();
            Send();
        }

        public MessageKingPrivilage(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.kingPrivilage;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {

            MessageBody = new Hashtable();
            MessageBody.Add((byte)159, OriginPlayerID);

            MessageBody.Add((byte)183, kingsPrivilageNr);

        }

        public override void UnpackParametersToHashtable()
        {
            OriginPlayerID = (int)MessageBody[(byte)159];
            kingsPrivilageNr = (int)MessageBody[(byte)183];
        }

    }

}
