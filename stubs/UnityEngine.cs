// Stand-in for the Unity engine, which the game's process provides: only the members InjectedLib calls.
using System;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public class Object
	{
		public static void DontDestroyOnLoad(Object target) {
		}
	}

	public class MonoBehaviour : Object
	{
	}

	public static class Debug
	{
		public static void LogError(object message) {
			Console.Error.WriteLine(message);
		}
	}

	public enum PrimitiveType
	{
		Cube
	}

	public class GameObject : Object
	{
		public static GameObject CreatePrimitive(PrimitiveType type) {
			return new GameObject();
		}

		/// <summary>
		/// Does the player loop's part for the new component: its Start once, then its Update every frame.
		/// </summary>
		public T AddComponent<T>() where T : MonoBehaviour, new() {
			T component = new T();
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			new Thread(() => {
				typeof(T).GetMethod("Start", flags)?.Invoke(component, null);
				while (true) {
					typeof(T).GetMethod("Update", flags)?.Invoke(component, null);
					Thread.Sleep(16);
				}
			}) { IsBackground = true }.Start();
			return component;
		}
	}
}
