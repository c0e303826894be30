/*
 * Tests the Facebook rules on FacebookHelper and FaceBookOperations directly, with no scene. The
 * FB class answers their calls, and Frames pumps Host so that the replies are delivered.
 * FB.RefuseLogin and FB.ErrorPath force a refused login or an error reply, and each is reset in a
 * finally block so later tests see normal answers.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The Facebook rules, on the game's own classes and the Facebook stand-in's data, with no scene.</summary>
public class SocialTests
{
	public SocialTests()
	{
		// xUnit builds a new instance for each test, so every test starts with a reset Host and
		// its own data folder.
		Host.Reset();
		Host.DataPath = Start.NewData();
	}

	private static void Frames(int n)
	{
		// Replies arrive only as frames pass, so each call is followed by enough frames to finish
		// its chain of callbacks.
		for (int i = 0; i < n; i++) Host.Frame();
	}

	private static void LogIn()
	{
		FB.RefuseLogin = false;
		FB.Login("public_profile,publish_actions", r => { });
		Frames(1);
	}

	[Fact]
	public void LoginCreditIsPaidOnceAndARefusedLoginTurnsSocialOff()
	{
		// Starting logged out with no credit earned, Init logs in, turns social on with type 0 and
		// pays the 5000 credit.
		FB.Logout();
		GameData.isSocialEnabled = false;
		GameData.isFacebookLoginCreditEarned = false;
		GameData.EarnedCredit = 0;
		GameData.BestScore = 0;
		FacebookHelper.getInstance().Init("test");
		Frames(8);
		Assert.True(GameData.isSocialEnabled);
		Assert.Equal(0, GameData.socialType);
		Assert.Equal(5000, GameData.EarnedCredit);

		// With the credit already earned, a second Init leaves it at 5000.
		GameData.isSocialEnabled = false;
		FacebookHelper.getInstance().Init("test");
		Frames(8);
		Assert.Equal(5000, GameData.EarnedCredit);

		bool? heard = null;
		// Records the argument OnFirstLogin is raised with; a refused login must report false.
		FacebookHelper.FacebookInitAction listener = ok => heard = ok;
		FacebookHelper.OnFirstLogin += listener;
		FB.Logout();
		FB.RefuseLogin = true;
		try
		{
			FacebookHelper.getInstance().Init("test");
			Frames(8);
		}
		finally
		{
			// Removing the listener in finally keeps a failed assertion from leaving it on the
			// static event.
			FacebookHelper.OnFirstLogin -= listener;
			FB.RefuseLogin = false;
		}
		Assert.False(GameData.isSocialEnabled);
		Assert.False(heard);

		// A permissions request answering an error is a failed check: after FB.Init (as in a fresh
		// process, the player logged in meanwhile) and when already logged in, login is asked again,
		// and after that login social turns off.
		typeof(FacebookHelper).GetField("isFbInit", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		FacebookHelper.OnFirstLogin += listener;
		// The permissions request now answers with an error.
		FB.ErrorPath = "me/permissions";
		try
		{
			GameData.isSocialEnabled = true;
			heard = null;
			FB.Login("public_profile,publish_actions", r => { });
			FacebookHelper.getInstance().Init("test");
			Frames(8);
			Assert.False(GameData.isSocialEnabled);
			Assert.False(heard);

			GameData.isSocialEnabled = true;
			heard = null;
			FacebookHelper.getInstance().Init("test");
			Frames(8);
		}
		finally
		{
			FacebookHelper.OnFirstLogin -= listener;
			FB.ErrorPath = null;
		}
		Assert.False(GameData.isSocialEnabled);
		Assert.False(heard);
	}

	[Fact]
	public void PassingFriendsInTheRanksNamesTheFriendJustPassed()
	{
		LogIn();
		FaceBookOperations ops = new FaceBookOperations();
		GameData.meId = "1001";
		GameData.BestScore = 30;
		GameData.friendList.Clear();
		// A best of 30 ranks the player fifth, at index 4.
		ops.postScoreToFacebook("30");
		Frames(8);
		Assert.Equal(4, GameData.friendList.FindIndex(f => f.id == "1001"));

		GameOverMenu.isBeatFriendFacebookWindow = false;
		// Posting the same score passes nobody, so the window flag stays false.
		ops.postScoreToFacebook("30");
		Frames(8);
		Assert.False(GameOverMenu.isBeatFriendFacebookWindow);

		GameData.BestScore = 300;
		// A score of 300 moves the player from index 4 to 2, passing 1004 and 1005;
		// beatedFriendName names the friend just passed.
		ops.postScoreToFacebook("300");
		Frames(8);
		Assert.Equal(2, GameData.friendList.FindIndex(f => f.id == "1001"));
		Assert.True(GameOverMenu.isBeatFriendFacebookWindow);
		Assert.Equal("Cleo Park", GameData.beatedFriendName);
		Assert.Equal(new[] { "1004", "1005" }, GameData.newBeatedList.Select(f => f.id));
	}

	[Fact]
	public void DuplicateRequestsAreDeletedAndTicketsCountPerRunner()
	{
		LogIn();
		FaceBookOperations ops = new FaceBookOperations();
		GameData.requestList.Clear();
		ops.getRequestList();
		Frames(3);
		// Duplicate requests are dropped, leaving 2001 and 2002.
		Assert.Equal(new[] { "2001", "2002" }, GameData.requestList.Select(r => r.requestId));
		Assert.Equal(1, FacebookHelper.getInstance().getTicketCount("0>1"));
		Assert.Equal(0, FacebookHelper.getInstance().getTicketCount("0>2"));
		Assert.Equal(1, FacebookHelper.getInstance().getTicketCount("1>2"));

		// Sending this ticket deletes request 2001, leaving only 2002.
		FacebookHelper.getInstance().sendRequest("Here is a new ticket. Have fun!>0>2>1003>2001");
		Frames(3);
		Assert.Equal(new[] { "2002" }, GameData.requestList.Select(r => r.requestId));
	}
}
