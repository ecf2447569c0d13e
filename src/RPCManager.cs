using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Net.Sockets;
using UnityEngine;
using ProtoBuf;

namespace InjectedLib
{
	public class RPCManager : MonoBehaviour
	{

		public static NamedPipeServerStream _server;
		public static Queue<ProtoMessage> Msgs = new Queue<ProtoMessage>();
		/// <summary>
		/// Unity only calls Start and Update on an attached component, so a cube hosts it.
		/// </summary>
		public static void Init() {
			Debug.LogError("Init Called");
			//create a GameObject with the RPCManager script
			GameObject gameObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
			gameObject.AddComponent<RPCManager>();
		}
		
		void Start() {
			// Keeps the pipe and per-frame polling alive across scene loads.
			DontDestroyOnLoad(this);
			// Byte mode: message boundaries come from the Fixed32 length prefix.
			_server = new NamedPipeServerStream("loa", PipeDirection.InOut, 10, PipeTransmissionMode.Byte, PipeOptions.None);
			_server.BeginWaitForConnection(new AsyncCallback(handleConnection), null);
		}

		static void handleConnection(IAsyncResult ar) {
			_server.EndWaitForConnection(ar);
			Read();
		}

		static void Read() {
			byte[] buf = new byte[4096];
			if (!_server.IsConnected) { return; }
			// Runs off the main thread, so Unity calls wait for Update.
			_server.BeginRead(buf, 0, 4, new AsyncCallback(ar => {
				int read = _server.EndRead(ar), n = read;
				// Prefix and body are read whole, so the next message waits in the pipe.
				for (; n > 0 && read < 4; read += n) {
					n = _server.Read(buf, read, 4 - read);
				}
				int length = n > 0 ? 4 + BitConverter.ToInt32(buf, 0) : 0;
				if (length > buf.Length) { Array.Resize(ref buf, length); }
				for (; n > 0 && read < length; read += n) {
					n = _server.Read(buf, read, length - read);
				}
				// A client that hangs up frees the pipe for the next one.
				if (n == 0) {
					_server.Disconnect();
					_server.BeginWaitForConnection(new AsyncCallback(handleConnection), null);
					return;
				}
				ProtoMessage protoMessage = ProtoBuf.Serializer.DeserializeWithLengthPrefix<ProtoMessage>(new System.IO.MemoryStream(buf), ProtoBuf.PrefixStyle.Fixed32);
				// A NullMessage ends this read chain.
				if (protoMessage.Type != MessageType.NullMessage) {
					Debug.LogError("Msg added to queue " + protoMessage.Type);
					lock (Msgs) {
						Msgs.Enqueue(protoMessage);
					}
					Read();
				}
			}), null);
		}

		/// <summary>
		/// Handles at most one message per frame; this lock pairs with the one in Read.
		/// </summary>
		void Update() {
			ProtoMessage message = null;
			lock (Msgs) {
				if (Msgs.Count > 0) {
					message = Msgs.Dequeue();
				}
			}
			if (message != null) {
				switch (message.Type) {
					case MessageType.NullMessage:
						return;
					case MessageType.SendChat:
						var chatCommand = message.DeserializeMsg<CustomCommandProto>();
						GameObjectSingleton<ApplicationController>.Instance.ClientModule.SendChat("/" + chatCommand.CommandString);
						break;
					case MessageType.SendScriptCommand:
						var scriptCommand = message.DeserializeMsg<CustomCommandProto>();
						GameObjectSingleton<ApplicationController>.Instance.ClientModule.SendChat("/" + scriptCommand.CommandString);
						break;
					default:
						Debug.LogError("Unhandled msg " + message.Type);
						return;
				}
			}
		}

		void SendProtoMessage(ProtoMessage protoMessage) {
			// Drops the message when no client is connected.
			if (!_server.IsConnected) { return; }
			Debug.LogError("Sending State");
			ProtoBuf.Serializer.SerializeWithLengthPrefix(_server, protoMessage, ProtoBuf.PrefixStyle.Fixed32);
			Debug.LogError("State sent");
		}

	}
}
