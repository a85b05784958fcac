/*
 * Defines the shared drawing and session messages of the Gameplan package and their base class.
 * Messages are packed into a Hashtable keyed by ByteParameters members cast to byte.
 * GameplanMessage.Send hands that table and the message's type code to
 * PhotonMessageClasses.instance.photonClinet. Classes that send take their values in one
 * constructor, which packs and sends at once; the Hashtable constructor is for received messages
 * and unpacks into fields. Vectors are packed as float arrays and enums as ints, so Pack and
 * Unpack of a class must agree on every key, type and array length.
 */
using UnityEngine;
using System.Collections;

//file with user made message classes
//part of Gameplan package
namespace Photon.Gameplan
{
    /// <summary>
    /// Base of the Gameplan messages here, apart from MessagePing. Subclasses fill MessageBody in
    /// PackParametersToHashtable and read it in UnpackParametersToHashtable; the base only sends.
    /// </summary>
    public abstract class GameplanMessage
    {
        /// <summary>
        /// Public so receivers can read who sent the message. Every subclass that carries it packs
        /// it under ByteParameters.SenderId.
        /// </summary>
        public int senderID;

        /// <summary>
        /// Stays null until Pack builds it or a received table is assigned. Send passes whatever is
        /// here, null included.
        /// </summary>
        protected Hashtable MessageBody;
        protected MessageType messageType;

        /// <summary>
        /// Builds MessageBody from the fields; classes that only receive leave this empty.
        /// </summary>
        public abstract void PackParametersToHashtable();

        /// <summary>
        /// Reads MessageBody back into the fields, the reverse of Pack. Each receiving constructor
        /// calls it right after assigning the table.
        /// </summary>
        public abstract void UnpackParametersToHashtable();

        /// <summary>
        /// Protected, so only subclasses construct messages. The base sets nothing, leaving
        /// MessageBody null and messageType at its default until a subclass assigns them.
        /// </summary>
        protected GameplanMessage()
        {

        }

        /// <summary>
        /// Sends the type code as a byte together with MessageBody, so Pack has to run first.
        /// Sending constructors call this as their last step.
        /// </summary>
        public void Send()
        {
            PhotonMessageClasses.instance.photonClinet.SendMessage((byte)(messageType), MessageBody);
        }
    }

    /// <summary>
    /// Not a GameplanMessage. The constructor sends the ping code at once with a null body, and the
    /// object holds no data afterwards.
    /// </summary>
    public class MessagePing
    {
        private MessageType messageType;

        public MessagePing()
        {
            messageType = MessageType.ping;
            PhotonMessageClasses.instance.photonClinet.SendMessage((byte)(messageType), null);
        }
    }

    /// <summary>
    /// Receive-only: it has no sending constructor, and Pack does nothing. Unpack reads just the
    /// sender ID.
    /// </summary>
    public class MessageSimple : GameplanMessage 
    {
        public MessageSimple(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.messageSimple;
            UnpackParametersToHashtable();
            return;
        }

        public override void PackParametersToHashtable()
        {
            return;
        }

        public override void UnpackParametersToHashtable()
        {
            // Needs a boxed int under SenderId; a table without one throws NullReferenceException
            // when unboxed.
            senderID = (int)MessageBody[(byte)(ByteParameters.SenderId)];
            return;
        }
    }

    /// <summary>
    /// The parameterless constructor sends a uniqueID message. Pack does nothing, so MessageBody is
    /// still null when Send runs and the message goes out with no body.
    /// </summary>
    public class MessageUniqueID : GameplanMessage
    {
        public string uniqueID;

        public MessageUniqueID()
        {
            messageType = MessageType.uniqueID;
            PackParametersToHashtable();
            Send();
        }

        public MessageUniqueID(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.uniqueID;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            return;
        }

        public override void UnpackParametersToHashtable()
        {
            // The guard lets a uniqueID message with no body arrive without throwing; uniqueID
            // then stays null.
            if (MessageBody != null)
            {
                // The ID is read under byte key 0 directly, not under a ByteParameters member, and
                // is cast to string.
                uniqueID = (string)MessageBody[(byte)0];
            }
            return;
        }
    }

    /// <summary>
    /// Receive-only: it reads the seed and the players' order from a received table, and Pack is
    /// empty.
    /// </summary>
    public class MessageSendInit : GameplanMessage
    {
        public int Seed;
        public int[] PlayersOrder;

        public MessageSendInit(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.sendInit;
            UnpackParametersToHashtable();
            return;
        }

        public override void PackParametersToHashtable()
        {
            return;
        }

        public override void UnpackParametersToHashtable()
        {
            // Seed must be a boxed int and PlayersOrder an int[]. A missing seed throws
            // NullReferenceException on unboxing, while a missing order leaves PlayersOrder null.
            Seed = (int)MessageBody[(byte)(ByteParameters.RandomSeed)];
            PlayersOrder = (int[])MessageBody[(byte)(ByteParameters.PlayerOrder)];
            return;
        }
    }

    /// <summary>
    /// Sends the sender's ID, a unique player ID and the app version, each an int under its own
    /// key.
    /// </summary>
    public class MessagePlayerData : GameplanMessage
    {
        public int uniquePlayerId;
        public int appVersion;

        public MessagePlayerData(int senderID, int uniquePlayerId, int appVersion)
        {
            this.senderID = senderID;
            this.uniquePlayerId = uniquePlayerId;
            this.appVersion = appVersion;
            this.messageType = MessageType.playerData;
            PackParametersToHashtable();
            Send();
        }

        public MessagePlayerData(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.playerData;
            UnpackParametersToHashtable();
            return;
        }

        public override void PackParametersToHashtable()
        {
            // Three ints under three keys; Hashtable.Add would throw ArgumentException if two of
            // these ByteParameters members shared one byte.
            MessageBody = new Hashtable();
            MessageBody.Add((byte)(ByteParameters.SenderId), senderID);
            MessageBody.Add((byte)(ByteParameters.UniqueID), uniquePlayerId);
            MessageBody.Add((byte)(ByteParameters.AppVersion), appVersion);
        }

        public override void UnpackParametersToHashtable()
        {
            // Reads in a different order than Pack adds, which works because values are looked up
            // by key, not by position.
            senderID = (int)MessageBody[(byte)(ByteParameters.SenderId)];
            uniquePlayerId = (int)MessageBody[(byte)(ByteParameters.UniqueID)];
            appVersion = (int)MessageBody[(byte)(ByteParameters.AppVersion)];
            return;
        }
    }

    /// <summary>
    /// Same fields and keys as MessagePlayerData. Only the playerDataUpdate type code differs, so
    /// receivers tell the two apart by code alone.
    /// </summary>
    public class MessagePlayerDataUpdate : GameplanMessage
    {
        public int uniquePlayerId;
        public int appVersion;

        public MessagePlayerDataUpdate(int senderID, int uniquePlayerId, int appVersion)
        {
            this.senderID = senderID;
            this.uniquePlayerId = uniquePlayerId;
            this.appVersion = appVersion;
            this.messageType = MessageType.playerDataUpdate;
            PackParametersToHashtable();
            Send();
        }

        public MessagePlayerDataUpdate(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.playerDataUpdate;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add((byte)(ByteParameters.SenderId), senderID);
            MessageBody.Add((byte)(ByteParameters.UniqueID), uniquePlayerId);
            MessageBody.Add((byte)(ByteParameters.AppVersion), appVersion);
        }

        public override void UnpackParametersToHashtable()
        {
            senderID = (int)MessageBody[(byte)(ByteParameters.SenderId)];
            uniquePlayerId = (int)MessageBody[(byte)(ByteParameters.UniqueID)];
            appVersion = (int)MessageBody[(byte)(ByteParameters.AppVersion)];
        }
    }

    public class MessageChangeMap : GameplanMessage
    {
        public string uniqueMapId;
        public string customMapURL;
        /// <summary>
        /// Echoed back by MessageChangeMapConfirm, which carries only this ID and its sender.
        /// </summary>
        public int requestID;

        /// <summary>
        /// Chains to the full constructor with customMapURL null. The packed table then holds a
        /// null value under CustomMapURL, and the receiver reads customMapURL back as null.
        /// </summary>
        public MessageChangeMap(int senderID, string uniqueMapId, int requestID) : this(senderID, uniqueMapId, null, requestID)
        {
        }

        public MessageChangeMap(int senderID, string uniqueMapId, string customMapURL, int requestID)
        {
            this.senderID = senderID;
            this.uniqueMapId = uniqueMapId;
            this.requestID = requestID;
            this.customMapURL = customMapURL;
            this.messageType = MessageType.newMap;
            PackParametersToHashtable();
            Send();
        }

        public MessageChangeMap(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.newMap;
            UnpackParametersToHashtable();
            return;
        }

        public override void PackParametersToHashtable()
        {
            // The URL is added even when it is null; Hashtable accepts null values, though not
            // null keys.
            MessageBody = new Hashtable();
            MessageBody.Add((byte)(ByteParameters.SenderId), senderID);
            MessageBody.Add((byte)(ByteParameters.UniqueMapId), uniqueMapId);
            MessageBody.Add((byte)(ByteParameters.CustomMapURL), customMapURL);
            MessageBody.Add((byte)(ByteParameters.RequestID), requestID);
            return;
        }

        public override void UnpackParametersToHashtable()
        {
            senderID = (int)MessageBody[(byte)(ByteParameters.SenderId)];
            uniqueMapId = (string)MessageBody[(byte)(ByteParameters.UniqueMapId)];
            // Casting a null value to string succeeds, so a map change with no custom URL unpacks
            // without error.
            customMapURL = (string)MessageBody[(byte)(ByteParameters.CustomMapURL)];
            requestID = (int)MessageBody[(byte)(ByteParameters.RequestID)];
            return;
        }
    }

    /// <summary>
    /// Carries the requestID being confirmed and the confirming player, under the newMapConfirm
    /// code.
    /// </summary>
    public class MessageChangeMapConfirm : GameplanMessage
    {
        public int requestID;

        public MessageChangeMapConfirm(int playerId, int requestID)
        {
            this.senderID = playerId;
            this.requestID = requestID;
            this.messageType = MessageType.newMapConfirm;
            PackParametersToHashtable();
            Send();
        }

        public MessageChangeMapConfirm(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.newMapConfirm;
            UnpackParametersToHashtable();
            return;
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add((byte)(ByteParameters.SenderId), senderID);
            MessageBody.Add((byte)(ByteParameters.RequestID), requestID);
            return;
        }

        public override void UnpackParametersToHashtable()
        {
            senderID = (int)MessageBody[(byte)(ByteParameters.SenderId)];
            requestID = (int)MessageBody[(byte)(ByteParameters.RequestID)];
            return;
        }
    }

    /// <summary>
    /// Carries only the sender ID; with the clearLayer code, that is the whole message.
    /// </summary>
    public class MessageClearLayer : GameplanMessage
    {
        public MessageClearLayer(int playerId)
        {
            this.senderID = playerId;
            this.messageType = MessageType.clearLayer;
            PackParametersToHashtable();
            Send();
        }

        public MessageClearLayer(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.clearLayer;
            UnpackParametersToHashtable();
            return;
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add((byte)(ByteParameters.SenderId), senderID);
            return;
        }

        public override void UnpackParametersToHashtable()
        {
            senderID = (int)MessageBody[(byte)(ByteParameters.SenderId)];
            return;
        }
    }

    /// <summary>
    /// One stroke step: the sender, a drawing state and a 2D position.
    /// </summary>
    public class MessageStroke : GameplanMessage
    {
        public Vector2 position;
        public LineToolGL.DrawingState drawingState;
        public MessageStroke(int playerId, LineToolGL.DrawingState drawingState, Vector2 position)
        {
            this.senderID = playerId;
            this.position = position;
            this.drawingState = drawingState;
            this.messageType = MessageType.stroke;
            PackParametersToHashtable();
            Send();
        }

        public MessageStroke(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.stroke;
            UnpackParametersToHashtable();
            return;
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add((byte)(ByteParameters.SenderId), senderID);
            // The enum is packed as its int value and comes back by casting the int to
            // LineToolGL.DrawingState. An int with no named member still casts without error.
            MessageBody.Add((byte)(ByteParameters.DrawingState), (int)drawingState);
            // Vector2 index 0 is x and 1 is y, so a position of (3.5, 1) is packed as the float
            // array {3.5, 1}.
            MessageBody.Add((byte)(ByteParameters.Position2D), new float[] { position[0], position[1] });
            return;
        }

        public override void UnpackParametersToHashtable()
        {
            senderID = (int)MessageBody[(byte)(ByteParameters.SenderId)];
            drawingState = (LineToolGL.DrawingState)((int)MessageBody[(byte)(ByteParameters.DrawingState)]);
            // Reads the array once per coordinate. It needs at least two elements, or indexing
            // throws IndexOutOfRangeException.
            position = new Vector2(((float[])MessageBody[(byte)(ByteParameters.Position2D)])[0], ((float[])MessageBody[(byte)(ByteParameters.Position2D)])[1]);
            return;
        }
    }

    /// <summary>
    /// An icon ID with a 2D position, using the same Position2D float-array layout as
    /// MessageStroke.
    /// </summary>
    public class MessagePlaceIcon : GameplanMessage
    {
        public int iconID;
        public Vector2 position;
        public MessagePlaceIcon(int playerId, int iconID, Vector2 position)
        {
            this.senderID = playerId;
            this.iconID = iconID;
            this.position = position;
            this.messageType = MessageType.icon;
            PackParametersToHashtable();
            Send();
        }

        public MessagePlaceIcon(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.icon;
            UnpackParametersToHashtable();
            return;
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add((byte)(ByteParameters.SenderId), senderID);
            MessageBody.Add((byte)(ByteParameters.IconId), iconID);
            MessageBody.Add((byte)(ByteParameters.Position2D), new float[] { position[0], position[1] });
            return;
        }

        public override void UnpackParametersToHashtable()
        {
            senderID = (int)MessageBody[(byte)(ByteParameters.SenderId)];
            iconID = (int)MessageBody[(byte)(ByteParameters.IconId)];
            position = new Vector2(((float[])MessageBody[(byte)(ByteParameters.Position2D)])[0], ((float[])MessageBody[(byte)(ByteParameters.Position2D)])[1]);
            return;
        }
    }

    /// <summary>
    /// A line ID with a 2D position, again packed as a two-float Position2D array.
    /// </summary>
    public class MessagePlaceWaypoint : GameplanMessage
    {
        public int lineID;
        public Vector2 position;
        public MessagePlaceWaypoint(int playerId, int lineID, Vector2 position)
        {
            this.senderID = playerId;
            this.lineID = lineID;
            this.position = position;
            this.messageType = MessageType.waypoint;
            PackParametersToHashtable();
            Send();
        }

        public MessagePlaceWaypoint(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.waypoint;
            UnpackParametersToHashtable();
            return;
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add((byte)(ByteParameters.SenderId), senderID);
            MessageBody.Add((byte)(ByteParameters.LineId), lineID);
            MessageBody.Add((byte)(ByteParameters.Position2D), new float[] { position[0], position[1] });
            return;
        }

        public override void UnpackParametersToHashtable()
        {
            senderID = (int)MessageBody[(byte)(ByteParameters.SenderId)];
            lineID = (int)MessageBody[(byte)(ByteParameters.LineId)];
            position = new Vector2(((float[])MessageBody[(byte)(ByteParameters.Position2D)])[0], ((float[])MessageBody[(byte)(ByteParameters.Position2D)])[1]);
            return;
        }
    }

    /// <summary>
    /// Carries only the sender and the line ID under the waypointStart code.
    /// </summary>
    public class MessageStartWaypoint : GameplanMessage
    {
        public int lineID;
        public MessageStartWaypoint(int playerId, int lineID)
        {
            this.senderID = playerId;
            this.lineID = lineID;
            this.messageType = MessageType.waypointStart;
            PackParametersToHashtable();
            Send();
        }

        public MessageStartWaypoint(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.waypointStart;
            UnpackParametersToHashtable();
            return;
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add((byte)(ByteParameters.SenderId), senderID);
            MessageBody.Add((byte)(ByteParameters.LineId), lineID);
            return;
        }

        public override void UnpackParametersToHashtable()
        {
            // MessageFinishWaypoint below uses these same two keys, so only the type code set in
            // each constructor separates start from finish.
            senderID = (int)MessageBody[(byte)(ByteParameters.SenderId)];
            lineID = (int)MessageBody[(byte)(ByteParameters.LineId)];
            return;
        }
    }

    public class MessageFinishWaypoint : GameplanMessage
    {
        public int lineID;
        public MessageFinishWaypoint(int playerId, int lineID)
        {
            this.senderID = playerId;
            this.lineID = lineID;
            this.messageType = MessageType.waypointFinish;
            PackParametersToHashtable();
            Send();
        }

        public MessageFinishWaypoint(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.waypointFinish;
            UnpackParametersToHashtable();
            return;
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add((byte)(ByteParameters.SenderId), senderID);
            MessageBody.Add((byte)(ByteParameters.LineId), lineID);
            return;
        }

        public override void UnpackParametersToHashtable()
        {
            senderID = (int)MessageBody[(byte)(ByteParameters.SenderId)];
            lineID = (int)MessageBody[(byte)(ByteParameters.LineId)];
            return;
        }

    }

    /// <summary>
    /// A FigureTool.Shape with a 2D size and a 3D position.
    /// </summary>
    public class MessagePlaceFigure : GameplanMessage
    {
        public Vector2 size;
        public Vector3 position;
        public FigureTool.Shape shape;

        public MessagePlaceFigure(int playerId, Vector2 size, Vector3 position, FigureTool.Shape shape)
        {
            this.senderID = playerId;
            this.size = size;
            this.position = position;
            this.shape = shape;
            this.messageType = MessageType.figure;
            PackParametersToHashtable();
            Send();
        }

        public MessagePlaceFigure(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.figure;
            UnpackParametersToHashtable();
            return;
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add((byte)(ByteParameters.SenderId), senderID);
            MessageBody.Add((byte)(ByteParameters.FigureShape), (int)shape);
            // Size is packed as two floats and position as three, under separate keys. For
            // example, a size of (2, 4) and a position of (1, 0, 5) are packed as {2, 4} and {1,
            // 0, 5}.
            MessageBody.Add((byte)(ByteParameters.FigureSize), new float[] { size[0], size[1] });
            MessageBody.Add((byte)(ByteParameters.FigurePosition), new float[] { position[0], position[1], position[2] });
            return;
        }

        public override void UnpackParametersToHashtable()
        {
            senderID = (int)MessageBody[(byte)(ByteParameters.SenderId)];
            // The shape int is cast back to FigureTool.Shape, the same int round trip as the other
            // enums here.
            shape = (FigureTool.Shape)((int)MessageBody[(byte)(ByteParameters.FigureShape)]);
            size = new Vector2(((float[])MessageBody[(byte)(ByteParameters.FigureSize)])[0], ((float[])MessageBody[(byte)(ByteParameters.FigureSize)])[1]);
            // Each coordinate re-reads and re-casts the array; a FigurePosition array shorter than
            // three throws IndexOutOfRangeException.
            position = new Vector3(((float[])MessageBody[(byte)(ByteParameters.FigurePosition)])[0], ((float[])MessageBody[(byte)(ByteParameters.FigurePosition)])[1], ((float[])MessageBody[(byte)(ByteParameters.FigurePosition)])[2]);
            return;
        }
    }

    /// <summary>
    /// A string at a 2D position. The string is packed under ByteParameters.Text and may be null,
    /// which Unpack reads back as null.
    /// </summary>
    public class MessagePlaceText : GameplanMessage
    {
        public string text;
        public Vector2 position;

        public MessagePlaceText(int playerId, string text, Vector2 position)
        {
            this.senderID = playerId;
            this.text = text;
            this.position = position;
            this.messageType = MessageType.text;
            PackParametersToHashtable();
            Send();
        }


        public MessagePlaceText(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.text;
            UnpackParametersToHashtable();
            return;
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add((byte)(ByteParameters.SenderId), senderID);
            MessageBody.Add((byte)(ByteParameters.Text), text);
            MessageBody.Add((byte)(ByteParameters.Position2D), new float[] { position[0], position[1] });
            return;
        }

        public override void UnpackParametersToHashtable()
        {
            senderID = (int)MessageBody[(byte)(ByteParameters.SenderId)];
            text = (string)MessageBody[(byte)(ByteParameters.Text)];
            position = new Vector2(((float[])MessageBody[(byte)(ByteParameters.Position2D)])[0], ((float[])MessageBody[(byte)(ByteParameters.Position2D)])[1]);
            return;
        }
    }

    /// <summary>
    /// An object ID, a tool type held as a plain int, and the object's 3D position before and after
    /// the edit.
    /// </summary>
    public class MessageEditObject : GameplanMessage
    {
        public int objectID;
        public Vector3 positionBefore;
        public Vector3 positionAfter;
        public int toolType;

        public MessageEditObject(int playerId, int toolType, int objectID, Vector3 positionBefore, Vector3 positionAfter)
        {
            this.senderID = playerId;
            this.objectID = objectID;
            this.positionBefore = positionBefore;
            this.positionAfter = positionAfter;
            this.toolType = toolType;
            this.messageType = MessageType.editObject;
            PackParametersToHashtable();
            Send();
        }

        public MessageEditObject(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.editObject;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add((byte)(ByteParameters.SenderId), senderID);
            MessageBody.Add((byte)(ByteParameters.ToolType), toolType);
            MessageBody.Add((byte)(ByteParameters.ObjectId), objectID);
            // The before and after positions use different keys so both fit in one table. Each is
            // a three-float array in x, y, z order.
            MessageBody.Add((byte)(ByteParameters.Position3DBefore), new float[] { positionBefore[0], positionBefore[1], positionBefore[2] });
            MessageBody.Add((byte)(ByteParameters.Position3DAfter), new float[] { positionAfter[0], positionAfter[1], positionAfter[2] });
            return;
        }

        public override void UnpackParametersToHashtable()
        {
            senderID = (int)MessageBody[(byte)(ByteParameters.SenderId)];
            // toolType stays a plain int in both directions; no enum conversion happens in this
            // class.
            toolType = (int)MessageBody[(byte)(ByteParameters.ToolType)];
            objectID = (int)MessageBody[(byte)(ByteParameters.ObjectId)];
            positionBefore = new Vector3(((float[])MessageBody[(byte)(ByteParameters.Position3DBefore)])[0], ((float[])MessageBody[(byte)(ByteParameters.Position3DBefore)])[1], ((float[])MessageBody[(byte)(ByteParameters.Position3DBefore)])[2]);
            positionAfter = new Vector3(((float[])MessageBody[(byte)(ByteParameters.Position3DAfter)])[0], ((float[])MessageBody[(byte)(ByteParameters.Position3DAfter)])[1], ((float[])MessageBody[(byte)(ByteParameters.Position3DAfter)])[2]);
            return;
        }
    }

    /// <summary>
    /// Unlike MessageEditObject, this class holds its tool type as the ToolType enum. It packs it
    /// as an int under the ObjectType key rather than ToolType.
    /// </summary>
    public class MessageRemoveObject : GameplanMessage
    {
        public int objectID;
        public ToolType toolType;
        public MessageRemoveObject(int playerId, ToolType toolType, int objectID)
        {
            this.senderID = playerId;
            this.objectID = objectID;
            this.toolType = toolType;
            this.messageType = MessageType.removeObject;
            PackParametersToHashtable();
            Send();
        }

        public MessageRemoveObject(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.removeObject;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add((byte)(ByteParameters.SenderId), senderID);
            MessageBody.Add((byte)(ByteParameters.ObjectType), (int)toolType);
            MessageBody.Add((byte)(ByteParameters.ObjectId), objectID);
            return;
        }

        public override void UnpackParametersToHashtable()
        {
            senderID = (int)MessageBody[(byte)(ByteParameters.SenderId)];
            // Any int casts back to ToolType without a check that it names a member.
            toolType = (ToolType)((int)MessageBody[(byte)(ByteParameters.ObjectType)]);
            objectID = (int)MessageBody[(byte)(ByteParameters.ObjectId)];
            return;
        }
    }

    /// <summary>
    /// Carries a HistoryDirection under the historyChange code. It is packed as an int and cast
    /// back to HistoryDirection on receipt.
    /// </summary>
    public class MessageHistoryChange : GameplanMessage
    {
        public HistoryDirection historyDirection;
        public MessageHistoryChange(int playerId, HistoryDirection historyDirection)
        {
            this.senderID = playerId;
            this.historyDirection = historyDirection;
            this.messageType = MessageType.historyChange;
            PackParametersToHashtable();
            Send();
        }

        public MessageHistoryChange(Hashtable MessageHashtable)
        {
            MessageBody = MessageHashtable;
            messageType = MessageType.historyChange;
            UnpackParametersToHashtable();
        }

        public override void PackParametersToHashtable()
        {
            MessageBody = new Hashtable();
            MessageBody.Add((byte)(ByteParameters.SenderId), senderID);
            MessageBody.Add((byte)(ByteParameters.HistoryDirection), (int)historyDirection);
            return;
        }

        public override void UnpackParametersToHashtable()
        {
            senderID = (int)MessageBody[(byte)(ByteParameters.SenderId)];
            historyDirection = (HistoryDirection)((int)MessageBody[(byte)(ByteParameters.HistoryDirection)]);
            return;
        }
    }
}
