using System;
using System.Linq;
using ProtoBuf;

namespace InjectedLib
{
	[ProtoContract]
	public enum MessageType
	{
		/// <summary>
		/// Read stops reading the pipe when it receives this type.
		/// </summary>
		NullMessage = 0,
		GameState = 1,
		KillServer = 2,
		RequestGameState = 3,
		SendChat = 4,
		SendScriptCommand = 5
	}
	[ProtoContract]
	public class ProtoMessage
	{
		[ProtoMember(1)]
		public MessageType Type;
		[ProtoMember(2)]
		public byte[] Msg;

		/// <summary>
		/// Msg holds its own length prefix, so payloads are framed twice.
		/// </summary>
		public T DeserializeMsg<T>() {
			return ProtoBuf.Serializer.DeserializeWithLengthPrefix<T>(new System.IO.MemoryStream(Msg), ProtoBuf.PrefixStyle.Fixed32);
		}

		public byte[] Serialize() {
			using (var stream = new System.IO.MemoryStream()) {
				ProtoBuf.Serializer.SerializeWithLengthPrefix(stream, this, ProtoBuf.PrefixStyle.Fixed32);
				return stream.ToArray();
			}
		}
	}
}
