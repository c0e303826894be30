// Stand-in for the Facebook SDK for Unity: answers the Graph paths the game asks from
// Facebook/graph.json beside the binaries, keeps changes for the run, and answers on a later frame
// as from a server. Feed and AppRequest print what they send.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }
}

public delegate void FacebookDelegate(FBResult result);
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);

public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }
	public FBResult(string text, string error) { Text = text; Error = error; }
}

public static class FB
{
	/// <summary>Whether the player refuses the logins asked (a test's setting).</summary>
	public static bool RefuseLogin;
	/// <summary>A Graph path (e.g. "me/permissions") that answers an error (a test's setting).</summary>
	public static string ErrorPath;
	private static JObject data;
	private static string[] granted = new string[0];
	private static int sent;

	public static bool IsLoggedIn { get; private set; }
	public static string AppId { get { return (string)Data["appId"]; } }

	private static JObject Data
	{
		get
		{
			if (data == null) data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Facebook", "graph.json")));
			return data;
		}
	}

	private static JObject User(string id)
	{
		return (JObject)Data["users"].First(u => (string)u["id"] == id);
	}

	private static JObject Person(string id)
	{
		return new JObject(new JProperty("id", id), new JProperty("name", User(id)["name"]));
	}

	private static string Picture(string id) { return "http://127.0.0.1/pictures/" + id + ".png"; }

	private static void Reply(FacebookDelegate callback, Func<JToken> answer)
	{
		Host.Later(() =>
		{
			JToken a = IsLoggedIn ? answer() : null;
			if (callback != null) callback(a == null ? new FBResult(null, IsLoggedIn ? "unknown path" : "not logged in") : new FBResult(a.ToString(Formatting.None), null));
		});
	}

	/// <summary>
	/// The SDK calls onHideUnity when its own interface hides or shows the game, while this stub
	/// ignores that argument and never calls it.
	/// </summary>
	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
	{
		Host.Later(() => onInitComplete());
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		Debug.Log("facebook: Login(" + scope + ")" + (RefuseLogin ? " refused" : string.Empty));
		Host.Later(() =>
		{
			IsLoggedIn = !RefuseLogin;
			granted = IsLoggedIn ? scope.Split(',') : new string[0];
			callback(IsLoggedIn ? new FBResult("{\"is_logged_in\":true,\"user_id\":\"" + Data["me"] + "\"}", null) : new FBResult(null, "login refused"));
		});
	}

	public static void Logout()
	{
		Debug.Log("facebook: Logout");
		IsLoggedIn = false;
		granted = new string[0];
	}

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback)
	{
		API(query, method, callback, null);
	}

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData)
	{
		Debug.Log("facebook: " + method + " " + query + (formData == null ? string.Empty : " " + string.Join(" ", formData.Select(p => p.Key + "=" + p.Value))));
		string path = query.TrimStart('/').Split('?')[0];
		Reply(callback, () => path == ErrorPath ? null : Answer(method, path, formData));
	}

	private static JToken Answer(Facebook.HttpMethod method, string path, Dictionary<string, string> form)
	{
		string me = (string)Data["me"];
		JArray requests = (JArray)Data["requests"];
		if (method == Facebook.HttpMethod.GET && path == "me/permissions")
			return new JObject(new JProperty("data", new JArray(granted.Select(p => new JObject(new JProperty("permission", p), new JProperty("status", "granted"))))));
		if (method == Facebook.HttpMethod.GET && path == "me")
		{
			JObject o = Person(me);
			o["picture"] = new JObject(new JProperty("data", new JObject(new JProperty("url", Picture(me)))));
			return o;
		}
		if (method == Facebook.HttpMethod.GET && path == AppId + "/scores")
			return new JObject(new JProperty("data", new JArray(Data["users"].Where(u => u["score"] != null).OrderByDescending(u => (int)u["score"])
				.Select(u => new JObject(new JProperty("user", Person((string)u["id"])), new JProperty("score", u["score"]))))));
		if (method == Facebook.HttpMethod.POST && path == "me/scores")
		{
			User(me)["score"] = int.Parse(form["score"]);
			return true;
		}
		// Runs no query: each double-quoted string in q is taken as a user id and answered with a
		// local picture URL, whereas Graph's fql endpoint evaluates the FQL query it is given.
		if (method == Facebook.HttpMethod.GET && path == "fql")
			return new JObject(new JProperty("data", new JArray(Regex.Matches(form["q"], "\"([^\"]*)\"").Select(m => new JObject(new JProperty("uid", m.Groups[1].Value), new JProperty("pic", Picture(m.Groups[1].Value)))))));
		if (method == Facebook.HttpMethod.GET && path == "me/apprequests")
			return new JObject(new JProperty("data", new JArray(requests.Select(r => new JObject(new JProperty("id", r["id"]), new JProperty("to", Person(me)),
				new JProperty("from", Person((string)r["from"])), new JProperty("data", r["data"]), new JProperty("message", r["message"]))))));
		JToken request = requests.FirstOrDefault(r => (string)r["id"] == path);
		if (method == Facebook.HttpMethod.DELETE && request != null)
		{
			request.Remove();
			return true;
		}
		return null;
	}

	/// <summary>
	/// Opens no share dialog and posts nothing; each call just prints and answers a new post id,
	/// while the SDK shows the feed dialog, which the player may cancel.
	/// </summary>
	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
		Debug.Log("facebook: Feed(" + linkName + ": " + linkCaption + ", " + linkDescription + ")");
		Reply(callback, () => new JObject(new JProperty("id", (string)Data["me"] + "_" + ++sent)));
	}

	public static void AppRequest(string message, object actionType, string objectId, string[] to, string data, string title, FacebookDelegate callback)
	{
		Debug.Log("facebook: AppRequest(" + title + ": " + message + ", to " + (to == null ? "friends chosen" : string.Join(",", to)) + ", " + data + ")");
		Reply(callback, () => new JObject(new JProperty("request", "9" + ++sent), new JProperty("to", new JArray(to ?? new string[0]))));
	}

}
