/*
 * Ties Google Play Games sign-in to the game's social state, with handlers attached to the
 * GPGManager events only while the component is enabled. A first success turns social play on with
 * type 1 and uses the Facebook one-time credit flag, so only one of the two logins pays the 5000
 * credit; a failure turns social play off.
 */
using UnityEngine;

public class GooglePlusHelper : MonoBehaviour
{
	public delegate void GoogleLoginAction(bool success);
	public static event GoogleLoginAction OnFirstLogin;

	public void OnEnable()
	{
		GPGManager.authenticationSucceededEvent +=OnLoginSuccess;
		GPGManager.authenticationFailedEvent +=OnLoginFailed;
	}
	
	public void OnDisable()
	{
		GPGManager.authenticationSucceededEvent -=OnLoginSuccess;
		GPGManager.authenticationFailedEvent -=OnLoginFailed;
	}

	public static void Login()
	{
		
		
		PlayGameServices.authenticate();

	}

	public static void Logout()
	{

		PlayGameServices.signOut();

	}

	public static void LoginSilent()
	{
		Login ();
		
	}

	private void OnLoginSuccess(string user)
	{
		Debug.Log("GooglePlus Login success :"+user);

		if(!GameData.isSocialEnabled)
		{
			GameData.isSocialEnabled=true;
			GameData.socialType=1;
			if(!GameData.isFacebookLoginCreditEarned)
			{
				GameData.isFacebookLoginCreditEarned=true;
				GameData.EarnedCredit+=5000;
			}
			GameData.SaveGameData();
			if(OnFirstLogin!=null)
				OnFirstLogin(true);
			GameData.trackEvent("GooglePlus","login","",1);
		}
	}
	
	/// <summary>
	/// Saves only when social play was on.
	/// </summary>
	private void OnLoginFailed(string error)
	{
		Debug.Log("GooglePlus Login fail :"+error);
		if(GameData.isSocialEnabled)
		{
			GameData.isSocialEnabled=false;
			GameData.SaveGameData();
		}
	}
}
