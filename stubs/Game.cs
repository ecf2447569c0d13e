// Stand-in for the game's own classes that InjectedLib calls; the game's client provides the real ones.
using System;

public class GameObjectSingleton<T> where T : new()
{
	public static T Instance = new T();
}

public class ApplicationController
{
	public ClientModule ClientModule = new ClientModule();
}

public class ClientModule
{
	/// <summary>
	/// Writes the chat line that the game would send to its server.
	/// </summary>
	public void SendChat(string text) {
		Console.WriteLine(text);
	}
}
