// Stands in for the Photon client library's wire protocol: length-prefixed frames over TCP and a binary encoding of the values the game sends (shared with stubs/PhotonServer).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace ExitGames.Client.Photon
{
	// A frame is an int32 length and an encoded object[]: request {Request, code, params},
	// response {Response, code, params, (short)returnCode, debugMessage}, event {Event, code, params}.
	internal static class Protocol
	{
		internal const byte Request = 0, Response = 1, Event = 2;

		// A value is its type tag (index in this table, 0 = null; ArrayTag + element type for a one-dimensional array) and its body.
		static readonly Type[] types = { null, typeof(byte), typeof(bool), typeof(short), typeof(int), typeof(long), typeof(float), typeof(double), typeof(string), typeof(Hashtable), typeof(Dictionary<byte, object>), typeof(object) };
		const byte ArrayTag = 100;

		internal static void Send(Stream stream, params object[] message)
		{
			MemoryStream m = new MemoryStream();
			BinaryWriter w = new BinaryWriter(m);
			w.Write(0);
			Write(w, message);
			w.Flush();
			m.Position = 0;
			w.Write((int)m.Length - 4);
			w.Flush();
			stream.Write(m.GetBuffer(), 0, (int)m.Length);
		}

		internal static object[] Receive(BinaryReader reader)
		{
			int length = reader.ReadInt32();
			byte[] frame = reader.ReadBytes(length);
			if (frame.Length < length)
			{
				throw new EndOfStreamException();
			}
			return (object[])Read(new BinaryReader(new MemoryStream(frame)));
		}

		/// <summary>
		/// Values are written in BinaryWriter's little-endian byte order, tagged by their index in
		/// this table; Photon's own Protocol16 writes big-endian and tags each type with a
		/// character code (such as 'i' for int, 'h' for Hashtable), so frames in this encoding can
		/// only be read by this same code.
		/// </summary>
		internal static void Write(BinaryWriter w, object value)
		{
			if (value == null)
			{
				w.Write((byte)0);
				return;
			}
			WriteType(w, value.GetType());
			switch (value)
			{
				case byte v: w.Write(v); break;
				case bool v: w.Write(v); break;
				case short v: w.Write(v); break;
				case int v: w.Write(v); break;
				case long v: w.Write(v); break;
				case float v: w.Write(v); break;
				case double v: w.Write(v); break;
				case string v: w.Write(v); break;
				case byte[] v:
					w.Write(v.Length);
					w.Write(v);
					break;
				case Array v:
					w.Write(v.Length);
					foreach (object e in v)
					{
						Write(w, e);
					}
					break;
				case Hashtable v:
					w.Write(v.Count);
					foreach (DictionaryEntry e in v)
					{
						Write(w, e.Key);
						Write(w, e.Value);
					}
					break;
				case Dictionary<byte, object> v:
					w.Write(v.Count);
					foreach (KeyValuePair<byte, object> e in v)
					{
						w.Write(e.Key);
						Write(w, e.Value);
					}
					break;
				default: throw new ArgumentException("Protocol cannot encode " + value.GetType());
			}
		}

		internal static object Read(BinaryReader r)
		{
			Type t = ReadType(r);
			return t == null ? null : ReadBody(r, t);
		}

		static void WriteType(BinaryWriter w, Type t)
		{
			if (t.IsArray && t.GetArrayRank() == 1)
			{
				w.Write(ArrayTag);
				WriteType(w, t.GetElementType());
				return;
			}
			int tag = Array.IndexOf(types, t);
			if (tag < 1)
			{
				throw new ArgumentException("Protocol cannot encode " + t);
			}
			w.Write((byte)tag);
		}

		static Type ReadType(BinaryReader r)
		{
			byte tag = r.ReadByte();
			return tag == ArrayTag ? ReadType(r).MakeArrayType() : types[tag];
		}

		static object ReadBody(BinaryReader r, Type t)
		{
			if (t == typeof(byte)) return r.ReadByte();
			if (t == typeof(bool)) return r.ReadBoolean();
			if (t == typeof(short)) return r.ReadInt16();
			if (t == typeof(int)) return r.ReadInt32();
			if (t == typeof(long)) return r.ReadInt64();
			if (t == typeof(float)) return r.ReadSingle();
			if (t == typeof(double)) return r.ReadDouble();
			if (t == typeof(string)) return r.ReadString();
			if (t == typeof(byte[])) return r.ReadBytes(r.ReadInt32());
			int count = r.ReadInt32();
			if (t.IsArray)
			{
				Array a = Array.CreateInstance(t.GetElementType(), count);
				for (int i = 0; i < count; i++)
				{
					a.SetValue(Read(r), i);
				}
				return a;
			}
			if (t == typeof(Hashtable))
			{
				Hashtable h = new Hashtable(count);
				for (int i = 0; i < count; i++)
				{
					object key = Read(r);
					h[key] = Read(r);
				}
				return h;
			}
			if (t != typeof(Dictionary<byte, object>))
			{
				throw new InvalidDataException("Protocol cannot decode " + t);
			}
			Dictionary<byte, object> d = new Dictionary<byte, object>(count);
			for (int i = 0; i < count; i++)
			{
				byte key = r.ReadByte();
				d[key] = Read(r);
			}
			return d;
		}
	}
}
