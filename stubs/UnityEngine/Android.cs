// Stand-in for the Android device: the UnityPlayer class and its current activity, whose methods
// the game calls by name. Each call prints `android: METHOD(PARAM)`. The notifications flag is kept
// in the data folder; buyCoin is the billing stand-in and answers unpaid (nothing is bought);
// recommendFacebook shares and answers through UnitySendMessage; sendServer asks the ad-config
// server stand-in (stubs/AdServer) on 127.0.0.1, port 5017 or AD_SERVER_PORT; the rest print only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public T Call<T>(string methodName, params object[] args) { return Device.Call<T>(methodName, args); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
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
			object answer = null;
			switch (method)
			{
				case "isNotifEnabled": answer = File.Exists(NotifFile) && File.ReadAllText(NotifFile) == "0" ? 0 : 1; break;
				case "setNotifEnabled": File.WriteAllText(NotifFile, param == "1" || param == "true" ? "1" : "0"); break;
				case "isNewGift": answer = gifts.Count > 0 ? gifts.Dequeue() : -1; break;
				case "buyCoin": answer = 0; break;
				case "recommendFacebook": UnitySendMessage("GameData", "catchRecommendFromAndroid", string.Empty); break;
				case "sendServer": SendServer(param); break;
			}
			if (typeof(T) == typeof(int)) return (T)(object)Convert.ToInt32(answer ?? 0);
			return (T)(object)Convert.ToString(answer);
		}

		/// <summary>Sends the request length-framed and hands the reply to ADListener.updateCurrentAdConfig.</summary>
		private static void SendServer(string request)
		{
			int port = int.Parse(Environment.GetEnvironmentVariable("AD_SERVER_PORT") ?? "5017");
			string reply;
			try
			{
				using (TcpClient client = new TcpClient(AddressFamily.InterNetwork))
				{
					client.Connect("127.0.0.1", port);
					NetworkStream stream = client.GetStream();
					stream.ReadTimeout = 5000;
					byte[] body = Encoding.UTF8.GetBytes(request);
					stream.Write(BitConverter.GetBytes(body.Length), 0, 4);
					stream.Write(body, 0, body.Length);
					byte[] length = new byte[4];
					stream.ReadExactly(length, 0, 4);
					byte[] data = new byte[BitConverter.ToInt32(length, 0)];
					stream.ReadExactly(data, 0, data.Length);
					reply = Encoding.UTF8.GetString(data);
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("android: sendServer: no ad server on 127.0.0.1:" + port + " (" + e.Message + ")");
				return;
			}
			UnitySendMessage("ADListener", "updateCurrentAdConfig", reply);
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
