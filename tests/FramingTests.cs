using System;
using Xunit;

namespace InjectedLib.Tests
{
	public class FramingTests
	{
		[Fact]
		public void GameStateBodyOf20BytesGetsA4BytePrefix() {
			// Body: CharName 2 + 4, CharID 2, Pos 2 + 10 bytes.
			byte[] bytes = new GameStateProto { CharName = "Hero", CharID = 7, Pos = "100,200,30" }.Serialize();
			Assert.Equal(24, bytes.Length);
			Assert.Equal(20, BitConverter.ToInt32(bytes, 0));
		}
	}
}
