using UnityEngine;


/// <summary>
/// Runs a get-ready countdown. Each enable restarts it at 3, and the number drops once per second.
/// When it goes below zero, the game state returns to running.
/// </summary>
public class pauseCountDownMenu : BaseMenuControl
{
	public EasyFontTextMesh countDownText;
	public EasyFontTextMesh getReadyText;
	private int countDownVal;
	private float countDownDelay;
	
	void Start ()
	{
		baseStart();
	}
	
	void  OnEnable()
	{
		countDownDelay=0f;
		countDownVal=3;
	}
	void Update ()
	{
		baseUpdate();
		countDownText.Text=countDownVal.ToString();
		getReadyText.Text="Get Ready!";
		countDownDelay+=Time.deltaTime;
		
		if(countDownDelay>=1f){
			countDownDelay=0f;
			countDownVal--;
		}
		
		
		// The test is below zero, not at zero, so 0 stays on screen for a full second and the
		// whole countdown lasts about four seconds.
		if(countDownVal<0){
			GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_RUN;
		}
	}
}
