/*
 * Defines the Navegador game-move messages, each carrying the acting player's id plus one or two
 * move values. A sending constructor stores playerId in OriginPlayerID along with the move data
 * and sets messageType. It then packs these into a fresh Hashtable under ParametrType byte keys
 * and calls Send. A Hashtable constructor adopts a received table and unpacks the same keys back
 * into the fields. NavegadorMessagesClasses.StartEvent uses these Hashtable constructors for the
 * colony, privilage, ships, takeShip and kingPrivilage types before raising their events.
 */
using System.Collections;
using Photon.Navegador;

namespace Photon.Navegador
{
    public class MessageColony : NavegadorMessage   //zasedenie kolonie
    {
             
        public int colonyNr;

        /// <summary>
        /// OriginPlayerID is set before Pack, which copies it under playerId. Every sending
        /// constructor in this file uses this order.
        /// </summary>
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
            MessageBody.Add((byte)ParametrType.playerId, OriginPlayerID);

            MessageBody.Add((byte)ParametrType.colonyNr, colonyNr);
        }

        public override void UnpackParametersToHashtable()
        {
            // The player id is restored from the table, so received messages carry the id that was
            // packed. Both entries are unboxed and throw if missing.
            OriginPlayerID = (int)MessageBody[(byte)ParametrType.playerId];
            colonyNr = (int)MessageBody[(byte)ParametrType.colonyNr];
        }

    }

    public class MessagePrivilage : NavegadorMessage
    {

        /// <summary>
        /// Unlike the other move values here, the privilege number is a string. It is packed and
        /// cast as one, and a missing entry gives null rather than an exception.
        /// </summary>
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
            MessageBody.Add((byte)ParametrType.playerId, OriginPlayerID);

            MessageBody.Add((byte)ParametrType.privilageNr, privilageNr);

        }

        public override void UnpackParametersToHashtable()
        {
            OriginPlayerID = (int)MessageBody[(byte)ParametrType.playerId];
            privilageNr = (string)MessageBody[(byte)ParametrType.privilageNr];
        }

    }

    public class MessageShips : NavegadorMessage
    {

        /// <summary>
        /// Two independent flags are sent together. Both are unboxed as bool on receipt, so the
        /// sender must always include both.
        /// </summary>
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
 
        /// <summary>
        /// Example: MessageShips(2, true, false) sends { playerId: 2, addRemoveShip: true,
        /// okResetShips: false }.
        /// </summary>
        public override void PackParametersToHashtable()
        {

            MessageBody = new Hashtable();
            MessageBody.Add((byte)ParametrType.playerId, OriginPlayerID);

            MessageBody.Add((byte)ParametrType.addRemoveShip, addRemoveShip);
            MessageBody.Add((byte)ParametrType.okResetShips, okResetShips);

        }

        public override void UnpackParametersToHashtable()
        {
            OriginPlayerID = (int)MessageBody[(byte)ParametrType.playerId];
            addRemoveShip = (bool)MessageBody[(byte)ParametrType.addRemoveShip];
            okResetShips = (bool)MessageBody[(byte)ParametrType.okResetShips];
        }

    }

    public class MessageTakeShip : NavegadorMessage
    {

        /// <summary>
        /// Ship number and destination travel as two separate int entries and are restored as the
        /// same pair.
        /// </summary>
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
            MessageBody.Add((byte)ParametrType.playerId, OriginPlayerID);

            MessageBody.Add((byte)ParametrType.takeShipNr, takeShipNr);
            MessageBody.Add((byte)ParametrType.takeShipDestination, takeShipDestination);
        }

        public override void UnpackParametersToHashtable()
        {
            OriginPlayerID = (int)MessageBody[(byte)ParametrType.playerId];
            takeShipNr = (int)MessageBody[(byte)ParametrType.takeShipNr];
            takeShipDestination = (int)MessageBody[(byte)ParametrType.takeShipDestination];
        }

    }

    public class MessageKingPrivilage : NavegadorMessage
    {

        /// <summary>
        /// A single int under kingsPrivilageNr, read back together with the player id when
        /// StartEvent builds this message for the kingPrivilage type.
        /// </summary>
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
            MessageBody.Add((byte)ParametrType.playerId, OriginPlayerID);

            MessageBody.Add((byte)ParametrType.kingsPrivilageNr, kingsPrivilageNr);

        }

        public override void UnpackParametersToHashtable()
        {
            OriginPlayerID = (int)MessageBody[(byte)ParametrType.playerId];
            kingsPrivilageNr = (int)MessageBody[(byte)ParametrType.kingsPrivilageNr];
        }

    }

}
