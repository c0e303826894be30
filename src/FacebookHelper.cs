/*
 * A single shared entry point for Facebook login and for the social calls made by the game,
 * including string-argument calls from the Android side. Init either starts the SDK or, when it is
 * already initialized or logged in, goes straight to a check for publish_actions. Each path ends
 * in writePermissionsOperations, which enables social play on success and then loads scores and
 * requests through the one FaceBookOperations instance. FbFriend holds a friend's data and cached
 * picture, and FbRequest holds one received app request.
 */
using System;
using Facebook;
using UnityEngine;

public class FacebookHelper
{
	public delegate void FacebookInitAction(bool success);

	/// <summary>
	/// OnFirstLogin reports whether the login succeeded, and OnHide passes on whether the game is
	/// shown again.
	/// </summary>
	public static event FacebookInitAction OnFirstLogin;
	public static event FacebookInitAction OnHide;

	private static FacebookHelper facebookHelper;

	private FaceBookOperations fbOps=new FaceBookOperations();

	/// <summary>
	/// Creates the instance on first use, and every caller shares it, including
	/// FaceBookOperations.getMeData.
	/// </summary>
	public static FacebookHelper getInstance()
	{
		if (facebookHelper == null)
		{
			facebookHelper = new FacebookHelper ();
		}
		return facebookHelper;
	}

	 

	

	/// <summary>
	/// Static, so once FB.Init has completed, later Init calls skip it and only check permissions.
	/// </summary>
	private static bool isFbInit=false;
    public void Init(string requestedScript)
	{
		if (isFbInit || FB.IsLoggedIn)
		{
			getWritePermissions();
		}
		else
		{
			FB.Init(OnInitComplete, OnHideUnity);
		}
	
	}

	/// <summary>
	/// On the first success, while social play is off, it switches social play on with type 0,
	/// grants the 5000 credit once across all logins, saves and notifies. Every success then
	/// refreshes scores and requests, and a failure turns social play off and notifies with false.
	/// </summary>
	private void writePermissionsOperations(bool res)
	{
		if(res)
		{
			if(!GameData.isSocialEnabled)
			{
				GameData.isSocialEnabled=true;
				GameData.socialType=0;
				if(!GameData.isFacebookLoginCreditEarned)
				{
					GameData.isFacebookLoginCreditEarned=true;
					GameData.EarnedCredit+=5000;
				}
				GameData.SaveGameData();
				if(OnFirstLogin!=null)
				OnFirstLogin(true);
				GameData.trackEvent("facebook","login","",1);
				
			}
			
			getFriendsScoreList();
			getRequestList();
		} 
		else
		{
			GameData.isSocialEnabled=false;
			GameData.SaveGameData();
			if(OnFirstLogin!=null)
				OnFirstLogin(false);
		}
	}
	
	private void OnHideUnity(bool isGameShown){

		if (OnHide != null) {
						OnHide (isGameShown);
				}
	}

	/// <summary>
	/// Runs after FB.Init: a logged-in user gets their data fetched and the publish permission
	/// checked, and anyone else is asked to log in with that permission.
	/// </summary>
	private void OnInitComplete()
	{

		isFbInit=true;
		Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
		if(FB.IsLoggedIn)
		{

			fbOps.getMeData();
			FB.API("/me/permissions",Facebook.HttpMethod.GET , new FacebookDelegate(
				(FBResult response) =>
				{
					// A plain text search for publish_actions; without it, or on an error, the session
					// is dropped and login is requested again with that permission.
					if(response.Error==null && response.Text.Contains("publish_actions"))
					{
						writePermissionsOperations(true);
					}
					else
					{
						FB.Logout();
						FB.Login("public_profile,publish_actions", WritePersmissionCallback);
					}
				}));

		}
		else
		{
			FB.Login("public_profile,publish_actions", WritePersmissionCallback);
		}
		
	}

   /// <summary>
   /// The same permission check as after init, used when the SDK is already set up.
   /// </summary>
   public void getWritePermissions()
	{
		
		if(FB.IsLoggedIn)
		{
			FB.API("/me/permissions",Facebook.HttpMethod.GET , new FacebookDelegate(
				(FBResult response) =>
				{
					if(response.Error==null && response.Text.Contains("publish_actions"))
					{
						writePermissionsOperations(true);
					}
					else
					{
						FB.Logout();
						FB.Login("public_profile,publish_actions", WritePersmissionCallback);

					}
				}));
			
		}
		else
		{
			FB.Login("public_profile,publish_actions", WritePersmissionCallback);
		}
		
	}


	   /// <summary>
	   /// After a login attempt, checks again that publish_actions was granted; unlike the other
	   /// checks, a missing permission here ends in failure rather than in another login. getMeData
	   /// runs alongside the check.
	   /// </summary>
	   private void WritePersmissionCallback(FBResult res)
	   {
		Debug.Log("WritePersmissionCallback err:"+res.Error);
		      
		      if(res.Error==null)
	    	  {
			      if(FB.IsLoggedIn)
			     {
			      	FB.API("/me/permissions",Facebook.HttpMethod.GET , new FacebookDelegate(
						(FBResult response) =>
						{
					      	if(response.Error==null && response.Text.Contains("publish_actions"))
					     	{
											
							       writePermissionsOperations(true);
							}
					     	else
					     	{
							     writePermissionsOperations(false);
							 }
						}));
					
				     fbOps.getMeData();
			     }
		       else
		      	{
				  writePermissionsOperations(false);
				 }
				 
			  }
		     	else
		      	{
				 writePermissionsOperations(false);
				 
			}
	}

	public void getFriendsScoreList()
	{


		fbOps.getFriendsScoreList ();

		
	}

	public void getGlobalScoreList()
	{
		
	}

	public void postScoreToFacebook(int score)
	{        
		fbOps.postScoreToFacebook (score.ToString ());
	}

	/// <summary>
	/// Handled by the Android activity, not by FaceBookOperations.recommendFacebook.
	/// </summary>
	public void recommendFacebook()
	{
	    GameData.CallAndroidMethodCurrentActivity("recommendFacebook", null);
    }    



	public void shareScoreOnFacebook()
	{
		fbOps.shareScore ();
	}

	public void shareBeatedScoreOnFacebook()
	{
		fbOps.shareBeatedScore (GameData.beatedFriendName);
	}



	 
	/// <summary>
	/// data is type&gt;character, e.g. 1&gt;3 counts requests of type 1 for character 3.
	/// </summary>
	public int getTicketCount(string data)
	{
		string[] parts=data.Split(new string[]{">"},System.StringSplitOptions.None);

		int requestType=int.Parse(parts[0]);
		int chracaterIndex=int.Parse(parts[1]);
		return fbOps.getTicketCount (requestType, chracaterIndex);


	}
	
	/// <summary>
	/// data is desc&gt;type&gt;character, and type 0 adds &gt;toId&gt;requestId, e.g.
	/// Hi&gt;0&gt;2&gt;123&gt;456 sends to id 123 and then deletes request 456; other types keep
	/// "null" for both and send with no recipient.
	/// </summary>
	public void sendRequest(string data)
	{
		string[] parts=data.Split(new string[]{">"},System.StringSplitOptions.None);
		
		string desc=parts[0];
		int requestType=int.Parse(parts[1]);
		int chracaterIndex=int.Parse(parts[2]);
		string toId="null";
		string requestId="null";

		if(requestType==0)
		{
			toId=parts[3];
			requestId=parts[4];
		}
		fbOps.sendRequest(desc, requestType, chracaterIndex, toId, requestId);
	}
		
	public void getRequestList()
	{

		fbOps.getRequestList ();
	}


	/// <summary>
	/// Passes id, name and picture URL joined by &gt; to the Android activity and returns its
	/// result.
	/// </summary>
	public int sendFacebookIdToServer(string facebookId,string facebookName,string facebookPicture)
	{
		return GameData.CallAndroidMethodCurrentActivity ("sendFacebookIdToServer", facebookId + ">" + facebookName + ">" + facebookPicture);
				
	}
	 
}



/// <summary>
/// A friend's data from the score list plus its picture download; score stays a string as read from
/// the JSON.
/// </summary>
public class FbFriend
{
	public string id=null;
	public string name=null;
	public string pic=null;
	public string score=null;

	public WWW picWWW=null;
	public Texture picTexture;


	public FbFriend()
	{
		
	}

	public FbFriend(string _id)
	{

		id = _id;

	}

	public FbFriend(string _id,string _name,string _pic,string _score)
	{
		id=_id;
		name=_name;
		pic=_pic;
		score=_score;
		loadPic();
		
	}

	
	public void loadPic()
	{
		
		string imgFilePath = Application.persistentDataPath + "/" + id + ".png";
		
		if(System.IO.File.Exists(imgFilePath))
		{
			
			picWWW = new WWW ("file://" + imgFilePath);

		}
		else{
			picWWW = new WWW (pic);
		}
		
	}

	/// <summary>
	/// Writes the PNG only when no file exists yet for that id, so a cached picture is never
	/// replaced.
	/// </summary>
	public static void saveTextureToDisk(Texture2D texture,string fId)
	{
		
		string filepath = Application.persistentDataPath + "/" +fId+ ".png";
		
		if (!System.IO.File.Exists(filepath))
		{
			
			
			byte[] bytes = texture.EncodeToPNG();
			var file = System.IO.File.Open(filepath, System.IO.FileMode.Create);
			var binary = new System.IO.BinaryWriter(file);
			binary.Write(bytes);
			file.Close();
			
		}
	}

}

public class FbRequest
{
	public string requestId;
	public string fromId;
	public string fromName;
	public string toId;
	public string toName;
	public string message;
	public int characterIndex;
	public int requestType;

	public FbRequest()
	{
		
	}
	
	public FbRequest(string requestId,string toId,string toName,string fromId,string fromName,string message,int characterIndex,int requestType)
	{
		this.requestId=requestId;
		this.fromId=fromId;
		this.fromName=fromName;
		this.toId=toId;
		this.toName=toName;
		this.message=message;
		this.characterIndex=characterIndex;
		this.requestType=requestType;
	    
	}
}
