/*
 * Turns a GUITexture into a button with a press animation. Update latches a touch or mouse press
 * on the texture and then plays a stretch-and-brighten effect while vibrationVal decays from 1 to
 * 0. getIsClicked reports the click only after that decay ends, and then clears the latch.
 */
using UnityEngine;

public class ButtonClickEvent : MonoBehaviour {
	//provide event
	private bool isTouched = false;

	public GUITexture button;
	//----component
	public Color buttonBaseColor;
	private Vector3 baseScale;
	public float buttonAnimSize = 0.25f;
	

	private float vibrationVal = 1f;

	//------start
	void Start () {
		buttonBaseColor = button.color;
		baseScale = transform.localScale;
	}
	//------update
	void Update () {
		if(Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began) {

			if(button.HitTest(Input.touches[0].position)) {
				isTouched = true;
			}
		}

		if (button.HitTest(Input.mousePosition) && Input.GetMouseButtonDown(0)) {
			isTouched = true;
		} 

		if(isTouched) {
			touchState();
		} else {
			UpState();
			vibrationVal = 1f;
		}

	}
	//-----touch state
	private void touchState() {
		if(vibrationVal > 0f) {
			vibrationVal-=Time.deltaTime * 10f;
		} 

		// Values at or below 0.1 snap to 0, so the decay ends and getIsClicked can report the
		// click.
		if(vibrationVal <= 0.1f) {
			vibrationVal = 0f;
		}

		float yAxisVal = Mathf.Sin(vibrationVal) * buttonAnimSize;

		//vibration anim
		transform.localScale = new Vector3(baseScale.x, baseScale.y + yAxisVal, baseScale.z);
		// With buttonAnimSize 0.25 and vibrationVal 1, the stretch is about 0.21, so the colour is
		// scaled by about 3.1.
		button.color = buttonBaseColor * (yAxisVal * 10f + 1f);
	}

	private void UpState() {
		button.color = buttonBaseColor;
		transform.localScale = baseScale;
	}
	//---- return isTouched data
	public bool getIsClicked() {
		if(vibrationVal > 0f || !isTouched) return false;
		isTouched = false;
		vibrationVal = 1f;
		button.color = buttonBaseColor;
		return true;
	}
}
