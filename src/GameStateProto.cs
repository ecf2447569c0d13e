using System.Linq;
using ProtoBuf;
namespace InjectedLib
{
	[ProtoContract]
	public class GameStateProto
	{
		[ProtoMember(1)]
		public string CharName;
		[ProtoMember(2)]
		public ulong CharID;
		[ProtoMember(3)]
		public string Pos;
		/// <summary>
		/// Same Fixed32 framing as the other messages: a 20-byte body becomes 24 bytes.
		/// </summary>
		public byte[] Serialize() {
			using (var stream = new System.IO.MemoryStream()) {
				ProtoBuf.Serializer.SerializeWithLengthPrefix(stream, this, ProtoBuf.PrefixStyle.Fixed32);
				return stream.ToArray();
			}
		}
	}
}
