/*
 * Wraps Facebook SDK calls for the game's social features and writes their results into the static
 * GameData state. Feed posts reward or track sharing. getMeData stores the player's id and name
 * and forwards them to the Android side. getFriendsScoreList rebuilds GameData.friendList from the
 * app's score list, posts the local best when the stored one is behind, works out which friends
 * were passed and then fetches their pictures. App requests are read into GameData.requestList,
 * deduplicated, counted, and deleted once answered; every result arrives in an SDK callback, so
 * the GameData lists change after the call that asks for them returns.
 */
using System;
using System.Collections.Generic;
using Facebook;
using SimpleJSON;
using UnityEngine;

public class FaceBookOperations
{
	public FaceBookOperations()
	{
	}

   public void recommendFacebook()
	{
		string strAppUrl="https://play.google.com/store/apps/details?id=com.lanlevo.ktm2";
		
		// Only a feed post without error pays out: it marks the recommendation done, adds 5000
		// credit, saves, and raises the flag the game-over menu reads to show its window.
		FacebookDelegate recommendCallback=new FacebookDelegate((FBResult response) =>
		{
			if (response.Error == null)
			{
				GameData.isFacebookRecommend=true;
				GameData.EarnedCredit+=5000;
				GameData.SaveGameData();
				GameOverMenu.isShowRecommendFacebookWindow=true;
			}
		});
		
		FB.Feed("", strAppUrl, "Kids The Menace","LanleVo","Brand new runner game",
		        "http://203.0.113.10:81/tombik/ktm2_256.png", "", "", "", "", 
		        new Dictionary<string,string[]>(), recommendCallback );
	}
    
   /// <summary>
   /// Posts the best score under the stored player name; the callback ignores the result, and the
   /// event is tracked as soon as the dialog is requested, whether or not the post succeeds.
   /// </summary>
   public void shareScore()
	{
		string strAppUrl="https://play.google.com/store/apps/details?id=com.lanlevo.ktm2";


		
		FacebookDelegate shareScoreCallback=new FacebookDelegate((FBResult response) =>
		{
			if (response.Error == null)
			{
			}
		});
		
		FB.Feed("", strAppUrl, "Kids The Menace",GameData.meName+" got new high score",
		        "score :"+GameData.BestScore,
		        "http://203.0.113.10:81/tombik/ktm2_256.png",
		        "", "", "","", 
		        new Dictionary<string,string[]>(),shareScoreCallback );
	
		GameData.trackEvent("facebook","share","",1);
    }

	/// <summary>
	/// Same as shareScore, but names the friend that was passed; FacebookHelper calls it with
	/// GameData.beatedFriendName, which getFriendsScoreList sets.
	/// </summary>
	public void shareBeatedScore(string friendName)
	{
		string strAppUrl="https://play.google.com/store/apps/details?id=com.lanlevo.ktm2";
		
		
		
		FacebookDelegate shareScoreCallback=new FacebookDelegate((FBResult response) =>
		{
			if (response.Error == null)
			{
			}
		});
		
		FB.Feed("", strAppUrl, "Kids The Menace",GameData.meName+" passed the high score of "+friendName,
		        "score :"+GameData.BestScore,
		        "http://203.0.113.10:81/tombik/ktm2_256.png",
		        "", "", "","", 
		        new Dictionary<string,string[]>(),shareScoreCallback );
		
		GameData.trackEvent("facebook","shareBeated","",1);
	}

	public void getMeData(){
	
		Debug.Log("Try to get me data");
		// On success the id and name are stored and saved, and all three values, including the
		// picture URL that GameData does not keep, go to the server through FacebookHelper.
		FB.API("/me?fields=picture,name,id",Facebook.HttpMethod.GET , new FacebookDelegate(
			(FBResult response) =>
			{
				if(response.Error!=null)
					return;
				Debug.Log(response.Text);
				JSONNode rootNode = JSON.Parse(response.Text);
				GameData.meId=(string)rootNode["id"];
				GameData.meName=(string)rootNode["name"];
				string url=(string)rootNode["picture"]["data"]["url"];
				
				GameData.SaveGameData();
				FacebookHelper.getInstance().sendFacebookIdToServer(GameData.meId,GameData.meName,url);
				Debug.Log("USERID :"+GameData.meId);
			}));
	}

	/// <summary>
	/// Compares the player's rank before and after a fresh score fetch, using the list still held
	/// from the previous call as the old ranking.
	/// </summary>
	public void getFriendsScoreList()
	{
		GameData.newBeatedList.Clear ();
		GameData.oldBeatedList.Clear ();

		int oldIndex=0;
		int newIndex=0;

		bool isHaveList = false;
		bool isAddingFriends=false;
		// oldIndex becomes the player's position, and every friend listed after the player goes
		// into oldBeatedList; friends listed before the player are not recorded.
		for(int i=0;i<GameData.friendList.Count;i++)
		{
			isHaveList=true;
			if(GameData.friendList[i].id.Equals(GameData.meId))
			{
				oldIndex=i;
				isAddingFriends=true;
			}
			else{
				if(isAddingFriends){
			   GameData.oldBeatedList.Add (new FbFriend(GameData.friendList[i].id ));}
			}
		}

		// Emptied before the request, so friendList stays empty until the callback fills it again.
		GameData.friendList.Clear();

		string apiRequest="/"+FB.AppId+"/scores?fields=user,score";

		FB.API (apiRequest, Facebook.HttpMethod.GET, delegate(FBResult result) { 
			if (result.Error != null) 
			{
				Debug.Log(result.Error); 
				
			} 
			else 
			{
				Debug.Log(result.Text); 
				JSONNode scoresNode = JSON.Parse(result.Text);
				
				int friendCount=scoresNode["data"].Count;
				string idStr=string.Empty;
				for(int i=0;i<friendCount;i++)
				{
					FbFriend f=new FbFriend();
					
					f.id=(string)scoresNode["data"][i]["user"]["id"];
					f.name=(string)scoresNode["data"][i]["user"]["name"];
					f.score=(string)scoresNode["data"][i]["score"];
					
					// Entries lacking an id, name or score are skipped.
					if(f.id==null || f.id.Equals(string.Empty) || f.name==null || f.name.Equals(string.Empty) || f.score==null || f.score.Equals(string.Empty))
						continue;
					// Ids are quoted and escaped to go inside the FQL IN list, e.g. "1","2"; the comma
					// goes before each id after the first kept, so a skipped entry leaves none over.
					if(!idStr.Equals(string.Empty))
						idStr+=",";
					idStr+="\""+f.id.Replace("\\","\\\\").Replace("\"","\\\"")+"\"";
					GameData.friendList.Add(f);
					
					Debug.Log("UNITY FB LIST :"+f.id+" "+f.name);
					if(f.id.Equals(GameData.meId))
					{
						// FbScore changes only when the player appears in the fetched list;
						// otherwise it keeps its earlier value.
						GameData.FbScore=int.Parse(f.score);
					}
				}

			   // The stored score is behind the local best, so post it and start over;
			   // postScoreToFacebook calls this method again on success, which reads the list
			   // kept here as the ranks before the post.
			   if(GameData.FbScore<GameData.BestScore)
			   {
				   postScoreToFacebook(GameData.BestScore.ToString());
				   return;

				}


				// Ranks are compared only when a previous list existed, so on the first fetch
				// nobody counts as beaten.
				if(isHaveList)
				{
					// If the player is missing from the new list, newIndex stays 0.
					for(int i=0;i<GameData.friendList.Count;i++)
					{
						if(GameData.friendList[i].id.Equals(GameData.meId))
						{
							newIndex=i;
							break;
						}
					}
				  
					// A move up with someone still below, e.g. oldIndex 3 and newIndex 1, names
					// the friend now at index 2 and adds indexes 2 and 3, the friends passed, to
					// newBeatedList.
					if(newIndex<oldIndex && GameData.friendList.Count-1>newIndex )
					{
						GameData.beatedFriendName=GameData.friendList[newIndex+1].name;
						GameOverMenu.isBeatFriendFacebookWindow=true;

						for(int i=newIndex+1;i<=oldIndex;i++)
						{
						    GameData.newBeatedList.Add(new FbFriend(GameData.friendList[i].id));
							Debug.Log("ANAN BEAT 0 :"+GameData.friendList[i].id);
						}
						Debug.Log("ANAN BEAT 1");

						sendBeatedsToServer(); 
					}
				}
				
				// Pictures come from a second FQL request built over the ids kept above.
				string fqlQuery = "SELECT uid,pic FROM user WHERE  uid in ("+idStr+")";
				var query = new Dictionary<string, string>();
				query.Add("q", fqlQuery);
				
				FB.API("/fql", HttpMethod.GET, delegate(FBResult picResult) {
					if (picResult.Error != null) 
					{
						Debug.Log(picResult.Error);
					}else{
						JSONNode rootNode = JSON.Parse(picResult.Text);
						int picCount=rootNode["data"].Count;
						
						for(int i=0;i<picCount;i++)
						{
							string id=(string)rootNode["data"][i]["uid"];
							string pic=(string)rootNode["data"][i]["pic"];
							Debug.Log("UNITY FB LIST 2:"+id+" "+pic);
							if(id==null || id.Equals(string.Empty) || pic==null || pic.Equals(string.Empty))
								continue;
							// Each returned uid is matched to the first friend with that id, whose
							// picture then starts loading through loadPic.
							for(int j=0;j<GameData.friendList.Count;j++)
							{
								if(GameData.friendList[j].id.Equals(id))
								{
									GameData.friendList[j].pic=pic;
									GameData.friendList[j].loadPic();
									break;
								}
							}
						}
						
					}

				}, query);


			} 
			
		});

	}

	
	
	
	/// <summary>
	/// On success it refreshes the friend list, which then compares ranks against the list held
	/// from before the post.
	/// </summary>
	public void postScoreToFacebook(string score)
	{        
		Dictionary<string,string> challengeData=new Dictionary<string, string> ();
		challengeData.Add("score", score);

		Debug.Log("Trying to post score");
		FB.API("/me/scores", HttpMethod.POST, delegate(FBResult result) { 
			if (result.Error != null) 
			{
				Debug.Log(result.Error);
			} 
			else
			{
				getFriendsScoreList();
			}

		}, challengeData);
	}
	
    /// <summary>
    /// The request data is JSON with the type and character index, e.g. type 0 and index 2 give
    /// {"requestType":0,"characterIndex":2}; the string "null" marks both an absent recipient and
    /// an absent request id.
    /// </summary>
    public void sendRequest(string desc,int type,int characterIndex,string fromId,string requestId)
	{
		string data = "{\"requestType\":"+type+",\"characterIndex\":"+characterIndex+"}";
		// With a recipient, the request goes to that id under the title Send Ticket; without one,
		// no id array is passed and the title is Request Ticket.
		FB.AppRequest(
			desc, 
			null, 
			null, 
			!fromId.Equals("null") ? new string[]{fromId}:null,  
			data, 
			!fromId.Equals("null") ? "Send Ticket":"Request Ticket",
			
			delegate(FBResult response) { 
			if (response.Error != null) 
			{
				Debug.Log(response.Error);
			} 
			else
			{
				// Answering a received request deletes it, and a successful delete also drops it
				// from requestList.
				if(!requestId.Equals("null"))
				{
					deleteRequest(requestId);
				}

				GameData.trackEvent("facebook","sendRequest","",1);
				
			}

		});
    }


	/// <summary>
	/// Rebuilds requestList from the player's pending requests; each data field is itself a JSON
	/// string, so it is parsed a second time for characterIndex and requestType.
	/// </summary>
	public void getRequestList()
	{

		
		
		FB.API("me/apprequests?fields=id,to,from,data,message", HttpMethod.GET, delegate(FBResult response) { 
			if (response.Error != null) 
			{
				Debug.Log(response.Error);
			} 
			else{
				
				GameData.requestList.Clear ();
				JSONNode rootNode = JSON.Parse(response.Text);
				int requestCount=rootNode["data"].Count;
				for(int i=0;i<requestCount;i++)
				{
					FbRequest request=new FbRequest();
					request.requestId=(string)rootNode["data"][i]["id"];
					request.toId=(string)rootNode["data"][i]["to"]["id"];
					request.toName=(string)rootNode["data"][i]["to"]["name"];
					request.fromId=(string)rootNode["data"][i]["from"]["id"];
					request.fromName=(string)rootNode["data"][i]["from"]["name"];
					request.message=(string)rootNode["data"][i]["message"];
					JSONNode rootDataNode=JSON.Parse((string)rootNode["data"][i]["data"]);
					request.characterIndex=rootDataNode["characterIndex"].AsInt;
					request.requestType=rootDataNode["requestType"].AsInt;
					// A request repeating one already kept is deleted on Facebook instead of
					// listed, so the first of each group is the one that stays.
					if(isUniqueRequest(request))
					{
						GameData.requestList.Add (request);
					}
					else{
						deleteRequest(request.requestId);
					}
					
					
					
				}

				// Raised after every successful fetch, even when the rebuilt list matches the
				// previous one.
				GameData.isRequestlistModified=true;
				
			}
		});
		
	}

	private void deleteRequest(string requestId)
	{
		FB.API ("/"+requestId, HttpMethod.DELETE, delegate(FBResult response) { 
			if (response.Error != null) 
			{
				Debug.Log(response.Error);
			} 
			else{
				removeRequestFromList(requestId);
			}
		});
		
	}
	
	/// <summary>
	/// Removes only the first entry with that id, and raises the modified flag only when one was
	/// found.
	/// </summary>
	private void removeRequestFromList(string requestId)
	{
		int index=-1;
		for(int i=0;i<GameData.requestList.Count;i++)
		{
			if(requestId.Equals(GameData.requestList[i].requestId))
			{
				index=i;
				break;
			}
		}
		if(index>-1)
		{
			GameData.requestList.RemoveAt(index);
			GameData.isRequestlistModified=true;
		}
	}
	
	/// <summary>
	/// Two requests count as the same when their ids match, or when they share sender, type and
	/// character index.
	/// </summary>
	private bool isUniqueRequest(FbRequest request)
	{
		
		for(int i=0;i<GameData.requestList.Count;i++)
		{


			if(  request.requestId.Equals(GameData.requestList[i].requestId)||
			     (request.fromId.Equals(GameData.requestList[i].fromId)  && request.requestType==GameData.requestList[i].requestType &&  request.characterIndex==GameData.requestList[i].characterIndex)
			   )
			{

				return false;
			}
		}
		return true;
	}


	/// <summary>
	/// Counts pending requests of one type for one character, e.g. how many matching tickets are
	/// waiting.
	/// </summary>
	public int getTicketCount(int requestType,int characterIndex)
	{

		int count = 0;
		for(int i=0;i<GameData.requestList.Count;i++)
		{
			if(requestType==GameData.requestList[i].requestType && characterIndex==GameData.requestList[i].characterIndex )
			{
				count++;
			}
			
		}
		return count;
	}

	/// <summary>
	/// Joins each list's ids with &gt; and the fields with #, e.g. new ids a and b, old id c,
	/// player id p and best score 900 give a&gt;b#c#p#900#, and hands the string to the Android
	/// activity.
	/// </summary>
	private void sendBeatedsToServer()
	{
		string newBeatedId = string.Empty;
		string oldBeatedId = string.Empty;
		for(int i=0;i<GameData.newBeatedList.Count;i++)
		{
			newBeatedId+=GameData.newBeatedList[i].id;
			if(i<GameData.newBeatedList.Count-1)
			{
				newBeatedId+=">";
			}

		}
		for(int i=0;i<GameData.oldBeatedList.Count;i++)
		{
			oldBeatedId+=GameData.oldBeatedList[i].id;
			if(i<GameData.oldBeatedList.Count-1)
			{
				oldBeatedId+=">";
			}
			
		}

        GameData.CallAndroidMethodCurrentActivity("sendBeatedsToServer",newBeatedId + "#" + oldBeatedId + "#"+GameData.meId+"#"+GameData.BestScore+"#");


	}


}
