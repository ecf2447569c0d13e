using System.Linq;
using ProtoBuf;

namespace InjectedLib
{
	[ProtoContract]
	public class CustomCommandProto
	{
		[ProtoMember(1)]
		public string CommandString;

		/// <summary>
		/// Writes a 4-byte length then the body, the framing ProtoMessage.DeserializeMsg expects.
		/// </summary>
		public byte[] Serialize() {
			using (var stream = new System.IO.MemoryStream()) {
				ProtoBuf.Serializer.SerializeWithLengthPrefix(stream, this, ProtoBuf.PrefixStyle.Fixed32);
				return stream.ToArray();
			}
		}
	}
}
