// Stand-in for the Android device: the UnityPlayer class and its current activity, whose methods
// the game calls by name. Each call prints `android: METHOD(PARAM)`. The notifications flag is kept
// in the data folder; buyCoin is the billing stand-in and answers unpaid (nothing is bought);
// recommendFacebook shares and answers through UnitySendMessage; the rest print only.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public virtual T Call<T>(string methodName, params object[] args) { return Device.Call<T>(methodName, args); }
		public void Call(string methodName, params object[] args) { Device.Call<string>(methodName, args); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		private readonly string className;
		public AndroidJavaClass(string className) { this.className = className; }
		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new()
		{
			return new T();
		}
	}

	/// <summary>The activity's side of the calls.</summary>
	public static class Device
	{
		private static readonly Queue<int> gifts = new Queue<int>();
		private static string NotifFile { get { return Path.Combine(Host.DataPath, "notifications"); } }

		/// <summary>The host's side: gift N waits on the device.</summary>
		public static void QueueGift(int gift) { gifts.Enqueue(gift); }

		internal static T Call<T>(string method, object[] args)
		{
			string param = args.Length > 0 ? Convert.ToString(args[0]) : string.Empty;
			Console.WriteLine("android: " + method + "(" + param + ")");
			object answer = string.Empty;
			switch (method)
			{
				case "isNotifEnabled": answer = File.Exists(NotifFile) && File.ReadAllText(NotifFile) == "0" ? 0 : 1; break;
				case "setNotifEnabled": File.WriteAllText(NotifFile, param == "1" || param == "true" ? "1" : "0"); break;
				case "isNewGift": answer = gifts.Count > 0 ? gifts.Dequeue() : -1; break;
				case "buyCoin": answer = 0; break;
				case "recommendFacebook": UnitySendMessage("GameData", "catchRecommendFromAndroid", string.Empty); break;
			}
			if (typeof(T) == typeof(int)) return (T)(object)Convert.ToInt32(answer is string && (string)answer == string.Empty ? 0 : answer);
			return (T)(object)Convert.ToString(answer);
		}

		/// <summary>The activity's UnitySendMessage: the message reaches the named object on a later frame.</summary>
		public static void UnitySendMessage(string objectName, string method, string param)
		{
			Host.Later(() =>
			{
				GameObject target = GameObject.Find(objectName);
				if (target != null) target.SendMessage(method, param);
			});
		}
	}
}
