// Stand-in for the game's ad-config server (the one its socket clients and the Android activity's
// sendServer reach on port 5017): answers ADVERTISE_CONFIG with the config in ad_config.json.
// A request comes raw (JSON, first byte '{'; the reply follows, then the connection closes) or
// after a 4-byte little-endian length (the reply is framed the same).
// Usage: dotnet run --project stubs/AdServer [-- --port N]
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;

public static class AdServer
{
	public static int Main(string[] args)
	{
		int port = 5017;
		int i = Array.IndexOf(args, "--port");
		if (i >= 0 && (i + 1 >= args.Length || !int.TryParse(args[i + 1], out port)))
		{
			Console.Error.WriteLine("usage: AdServer [--port N]");
			return 2;
		}
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("ad server: listening on 127.0.0.1:" + port);
		Serve(listener, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ad_config.json")));
		return 0;
	}

	/// <summary>Answers every connection on the listener, each on its own task, until the listener stops.</summary>
	public static void Serve(TcpListener listener, string config)
	{
		while (true)
		{
			TcpClient client;
			try
			{
				client = listener.AcceptTcpClient();
			}
			catch (SocketException)
			{
				return;
			}
			catch (ObjectDisposedException)
			{
				return;
			}
			Task.Run(() => Answer(client, config));
		}
	}

	private static void Answer(TcpClient client, string config)
	{
		using (client)
		{
			try
			{
				NetworkStream stream = client.GetStream();
				stream.ReadTimeout = 5000;
				int first = stream.ReadByte();
				if (first < 0) return;
				bool raw = first == '{';
				byte[] request;
				if (raw)
				{
					request = ReadJson(stream);
				}
				else
				{
					byte[] length = new byte[] { (byte)first, 0, 0, 0 };
					stream.ReadExactly(length, 1, 3);
					int count = BitConverter.ToInt32(length, 0);
					if (count < 0 || count > 1 << 20) throw new IOException("bad request length " + count);
					request = new byte[count];
					stream.ReadExactly(request, 0, count);
				}
				byte[] reply = Encoding.UTF8.GetBytes(Reply(request, config));
				if (!raw) stream.Write(BitConverter.GetBytes(reply.Length), 0, 4);
				stream.Write(reply, 0, reply.Length);
			}
			catch (Exception e)
			{
				Console.WriteLine("ad server: " + e.Message);
			}
		}
	}

	private static string Reply(byte[] request, string config)
	{
		string command = null;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(request))
			{
				JsonElement c;
				if (doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty("c", out c) && c.ValueKind == JsonValueKind.String) command = c.GetString();
			}
		}
		catch (JsonException)
		{
		}
		Console.WriteLine("ad server: " + (command ?? "unreadable request"));
		if (command != "ADVERTISE_CONFIG") return "{\"s\":false,\"m\":1}";
		return "{\"s\":true,\"m\":0,\"d\":" + JsonSerializer.Serialize(config, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }) + "}";
	}

	/// <summary>Reads a raw request until its bytes make one whole JSON value.</summary>
	private static byte[] ReadJson(NetworkStream stream)
	{
		MemoryStream body = new MemoryStream();
		body.WriteByte((byte)'{');
		byte[] buffer = new byte[1024];
		while (!Whole(body.ToArray()))
		{
			int n = stream.Read(buffer, 0, buffer.Length);
			if (n <= 0) break;
			body.Write(buffer, 0, n);
		}
		return body.ToArray();
	}

	private static bool Whole(byte[] json)
	{
		Utf8JsonReader reader = new Utf8JsonReader(json, false, default(JsonReaderState));
		try
		{
			return reader.Read() && reader.TrySkip();
		}
		catch (JsonException)
		{
			return true;
		}
	}
}
