/*
 * Stores room settings as string values in a Hashtable keyed by RoomsParameters cast to byte. It
 * can be built empty, from a copy of a received table, or from the XML that ToString writes;
 * SendParamstoServer sends the table as a set-room-parameters message. Missing keys read as "-" or
 * -1.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using Photon.BaseMessages;
using System.Xml;


public class RoomParameters
{
    //parameters are stored in Hashtable
    private Hashtable roomParameters;
    public RoomParameters()
    {
        roomParameters = new Hashtable();
    }

    public RoomParameters(Hashtable incomingHashtable)
    {
        roomParameters = incomingHashtable.Clone() as Hashtable;
    }

    public RoomParameters(string IncomingXml)
    {
        roomParameters = new Hashtable();

        XmlDocument XmlDoc = new XmlDocument();
        // A null resolver stops the parser from loading external resources the XML refers to.
        XmlDoc.XmlResolver = null;
        XmlDoc.LoadXml(IncomingXml);
        XmlElement root = XmlDoc.DocumentElement;
        foreach (XmlAttribute attribute in root.Attributes)
        {
            // Each attribute name is one letter followed by the key number, as ToString writes it;
            // the first character is dropped and the rest parsed, so a3="4" stores "4" under key
            // 3.
            string ParamName = attribute.Name.Remove(0, 1);
            AddParameter((RoomsParameters)(byte)Convert.ToInt32(ParamName), attribute.Value);
        }
    }

    public void AddParameter(RoomsParameters paramType, string value)
    {
        roomParameters[(byte)paramType] = value;
    }

    public void UpdateParametersAndBroadcast(Dictionary<RoomsParameters, string> ParamsToChange)
    {
        foreach (KeyValuePair<RoomsParameters, string> k in ParamsToChange)
        {
            roomParameters[(byte)k.Key] = k.Value;
        }
        SendParamstoServer();
    }

    public string GetStringParameter(RoomsParameters paramType)
    {
        if (roomParameters.ContainsKey((byte)paramType)) return (string)roomParameters[(byte)paramType];
        return "-";
    }

    public int GetIntParameter(RoomsParameters paramType)
    {
        if (roomParameters.ContainsKey((byte)paramType)) return Convert.ToInt32(roomParameters[(byte)paramType]);
        return -1;
    }

    public override string ToString()
    {
        XmlDocument XmlDoc = new XmlDocument();
        XmlDoc.LoadXml("<room/>");
        XmlElement root = XmlDoc.DocumentElement;
        XmlAttribute tempAttribute;

        foreach (DictionaryEntry entry in roomParameters)
        {
            // The leading letter is needed because XML attribute names cannot start with a digit.
            tempAttribute = XmlDoc.CreateAttribute("a" + entry.Key.ToString());
            tempAttribute.Value = entry.Value.ToString();
            root.Attributes.Append(tempAttribute);
        }

        return XmlDoc.OuterXml;
    }

    public void SendParamstoServer()
    {
        new MessageSetRoomParameters(roomParameters);
    }
}
