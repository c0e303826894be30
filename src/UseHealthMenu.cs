/*
 * Offers a revive while the game state is the use-health menu. It shows the life count and lets
 * the player spend a life to resume the run; otherwise it calls game-over handling once three
 * seconds have passed. A material cutoff sweeps down over those seconds as a countdown. Spending a
 * life resets the player, clears nearby barriers and saves the reduced count.
 */
using UnityEngine;

public class UseHealthMenu : BaseMenuControl
{
	
	public GameObject useBtn;
	private ButtonClickEvent useEvent;
	public EasyFontTextMesh healthText;
	
	public GameObject proc;
	private Material procMat;
	private float timeout;
	
	void Start ()
	{
		baseStart();
		procMat=proc.renderer.material;
		useEvent = useBtn.GetComponent<ButtonClickEvent>();
	}
	
	void  OnEnable()
	{
		// Reset on each enable so every offer gets the full three seconds.
		timeout=0;
	}
	void Update ()
	{
		baseUpdate();
		if(GameLogic.CURRENT_GAME_STATE==GameLogic.GAME_STATE_USEHEALTH_MENU){
			healthText.Text=GameData.LifeCount.ToString();
			if (useEvent.getIsClicked()) {
				GameLogic.CURRENT_GAME_STATE = GameLogic.GAME_STATE_RUN;
				useLife();
			}
			
			if(timeout<3){
				timeout+=Time.deltaTime;
			}
			
			// Falls linearly from 1 to 0 over three seconds and is clamped to 0.01–0.99; for
			// example, timeout 1.5 gives 0.5.
			float cutOffVal=Mathf.Min(0.99f,Mathf.Max(0.01f,1-0.33333333f*timeout));
			procMat.SetFloat("_Cutoff",cutOffVal);
			
			
			
			// Once timeout reaches 3 it stops growing, so game-over handling is called on every
			// frame that stays in this state.
			if(timeout>=3){
				GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GameLogic>().gameOverOperations();
			}
		}
	}
	
	
	void useLife(){
		CameraControl.isHealthCloudPSys = true;
		GameObject.FindGameObjectWithTag("Player").GetComponent<TombikController>().resetFeatures();
		GameObject.FindGameObjectWithTag("moruk").GetComponent<MorukController>().checkYPosition();
		GameObject.FindGameObjectWithTag("Player").GetComponent<TombikController>().goBack();
		
		GameObject[] allBarriers=GameObject.FindGameObjectsWithTag("barrierPrefab");
		foreach(GameObject barrier in allBarriers)
		{
			// Any barrier less than 70 units ahead on z is despawned, and that includes every
			// barrier behind the player.
			if((barrier.transform.position.z-TombikController.currentPos.z)<70f){
				ObjectPooling.Despawn(barrier);
			}
		}
		
		GameData.LifeCount--;
		GameData.SaveGameData();
		
	}
}
