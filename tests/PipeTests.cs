using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using Xunit;

namespace InjectedLib.Tests
{
	public class PipeTests
	{
		readonly StringWriter chat = new StringWriter(), log = new StringWriter();
		readonly TextWriter chatSync, logSync;

		public PipeTests() {
			chatSync = TextWriter.Synchronized(chat);
			logSync = TextWriter.Synchronized(log);
			Console.SetOut(chatSync);
			Console.SetError(logSync);
		}

		[Fact]
		public void ClientMessagesReachTheGameUntilANullMessage() {
			RPCManager.Init();
			using (var client = new NamedPipeClientStream(".", "loa", PipeDirection.InOut)) {
				client.Connect(10000);
				Send(client, Message(MessageType.SendChat, "one"), Message(MessageType.SendScriptCommand, "two"), Message(MessageType.SendChat, "three"));
				WaitFor(chatSync, chat, "/one\n/two\n/three\n");
				Send(client, Message(MessageType.RequestGameState, ""), Message(MessageType.SendChat, "four"));
				WaitFor(logSync, log, "Unhandled msg RequestGameState");
				WaitFor(chatSync, chat, "/four\n");
			}
			// The pipe is freed for the next client, whose prefix may come in parts and body pass 4096 bytes.
			using (var client = new NamedPipeClientStream(".", "loa", PipeDirection.InOut)) {
				client.Connect(10000);
				byte[] big = Message(MessageType.SendChat, new string('x', 5000));
				Send(client, big.Take(1).ToArray());
				Thread.Sleep(100);
				Send(client, big.Skip(1).ToArray());
				WaitFor(chatSync, chat, "/" + new string('x', 5000) + "\n");
				Send(client, Message(MessageType.NullMessage, ""), Message(MessageType.SendChat, "five"));
				// Nothing to poll for: the message must stay unread.
				Thread.Sleep(500);
				Assert.DoesNotContain("five", Text(chatSync, chat));
			}
		}

		static byte[] Message(MessageType type, string text) {
			return new ProtoMessage { Type = type, Msg = new CustomCommandProto { CommandString = text }.Serialize() }.Serialize();
		}

		static void Send(Stream client, params byte[][] messages) {
			client.Write(messages.SelectMany(m => m).ToArray());
		}

		static string Text(TextWriter sync, StringWriter writer) {
			lock (sync) {
				return writer.ToString().Replace(Environment.NewLine, "\n");
			}
		}

		static void WaitFor(TextWriter sync, StringWriter writer, string expected) {
			var watch = Stopwatch.StartNew();
			while (!Text(sync, writer).Contains(expected) && watch.ElapsedMilliseconds < 10000) {
				Thread.Sleep(20);
			}
			Assert.Contains(expected, Text(sync, writer));
		}
	}
}
