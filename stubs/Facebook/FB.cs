// Stand-in for the Facebook SDK for Unity.
using System.Collections.Generic;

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
	public static bool IsLoggedIn { get; private set; }
	public static string AppId { get { return string.Empty; } }
	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity) { }
	public static void Login(string scope, FacebookDelegate callback) { }
	public static void Logout() { IsLoggedIn = false; }
	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback) { }
	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData) { }
	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback) { }
	public static void AppRequest(string message, object actionType, string objectId, string[] to, string data, string title, FacebookDelegate callback) { }
}
