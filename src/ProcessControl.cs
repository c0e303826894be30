/*
 * Shows a timer bar for each active power-up. Active bars are stacked upward from y -0.4654202 in
 * steps of 0.07, in the fixed order magnet, x2, zipzip, head start, storm, and inactive ones are
 * hidden. procCalc shrinks each bar as its time count grows toward the full duration, which is the
 * controller's timeout plus twice the matching upgrade value from GameData.
 */
using UnityEngine;

public class ProcessControl : MonoBehaviour {
	
	//procers
	public Transform zipzipProc;
	public Transform x2Proc;
	public Transform magneticProc;
	public Transform headStartProc;
	public Transform stormProc;
	
	//sprites
	public GameObject zipzip;
	public GameObject x2;
	public GameObject magnetic;
	public GameObject headStart;
	public GameObject storm;
	
	/// <summary>
	/// The x of the first bar passed to procCalc, captured once and then used as the base x for
	/// every bar.
	/// </summary>
	private float pBarxPos;
	/// <summary>
	/// Width, in local scale, of a full bar.
	/// </summary>
	private float pBarSize = 0.27f;
	
	private bool isFirst = true;
	
	void Start () {
		Gh.init();
		
	}
	
	// Update is called once per frame
	void Update () {
		
		float offset = 0.07f;
		// Counts the bars already placed this frame, so each further active bar sits 0.07 higher;
		// for example, x2 after an active magnet goes to -0.3954202.
		int offsetCount = 0;
		
		if(TombikController.isMagnetic) {
			if(!magnetic.activeSelf) {
				magnetic.SetActive(true);
			}
			
			magnetic.transform.localPosition = new Vector3(magnetic.transform.localPosition.x, -0.4654202f, 0);
			// The full duration is the base timeout plus twice the upgrade value; for example, a
			// timeout of 10 with an upgrade of 2 gives 14.
			procCalc(magneticProc, TombikController.magneticTimeout + (GameData.UpdateValMagnet * 2f), TombikController.magneticTimeCount);
			
			offsetCount++;
			
		} else {
			if(magnetic.activeSelf) {
				magnetic.SetActive(false);
			}
		}
		
		if(TombikController.isX2) {
			if(!x2.activeSelf) {
				x2.SetActive(true);
			}
			
			x2.transform.localPosition = new Vector3(x2.transform.localPosition.x, -0.4654202f + (offset * offsetCount), 0);
			procCalc(x2Proc, TombikController.x2Timeout + (GameData.UpdateValX2 * 2f), TombikController.x2TimeCount);
			
			offsetCount++;
			
		} else {
			if(x2.activeSelf) {
				x2.SetActive(false);
			}
		}
		
		if(TombikController.isZipzip) {
			if(!zipzip.activeSelf) {
				zipzip.SetActive(true);
			}
			
			zipzip.transform.localPosition = new Vector3(zipzip.transform.localPosition.x, -0.4654202f + (offset * offsetCount), 0);
			procCalc(zipzipProc, TombikController.zipzipTimeout + (GameData.UpdateValZipzip * 2f), TombikController.zipzipTimeCount);
			
			offsetCount++;
			
		} else {
			if(zipzip.activeSelf) {
				zipzip.SetActive(false);
			}
		}
		
		if(TombikController.isHeadStart) {
			if(!headStart.activeSelf) {
				headStart.SetActive(true);
			}
			
			headStart.transform.localPosition = new Vector3(headStart.transform.localPosition.x, -0.4654202f + (offset * offsetCount), 0);
			procCalc(headStartProc, TombikController.headStartTimeout + (GameData.UpdateValHeadStart * 2f), TombikController.headStartTimeCount);
			offsetCount++;
			
		} else {
			if(headStart.activeSelf) {
				headStart.SetActive(false);
			}
		}
		
		if(TombikController.isStorm) {
			if(!storm.activeSelf) {
				storm.SetActive(true);
			}
			
			storm.transform.localPosition = new Vector3(storm.transform.localPosition.x, -0.4654202f + (offset * offsetCount), 0);
			procCalc(stormProc, TombikController.stormTimeout + (GameData.UpdateValStorm * 2f), TombikController.stormTimeCount);
			
			offsetCount++;
			
		} else {
			if(storm.activeSelf) {
				storm.SetActive(false);
			}
		}
	}
	
	void procCalc(Transform trans, float size, float count) {
		if(isFirst) {
			isFirst = false;
			pBarxPos = trans.localPosition.x;
		}
		// The used part of the bar. For example, with size 10 and count 5, 0.27/10*5 = 0.135, so
		// the scale becomes 0.135 and the bar shifts left by 0.0675.
		float percent = ((pBarSize / size) * count);
		
		trans.localScale = new Vector3((pBarSize - percent), trans.localScale.y, trans.localScale.z);
		trans.localPosition = new Vector3(pBarxPos - (percent/2f), trans.localPosition.y, trans.localPosition.z);
			
	}
}
