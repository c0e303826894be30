/*
 * Slides a menu's elements in and out of view depending on whether the global game state equals
 * MenuStateId. A subclass calls baseStart once, which records each transform's starting local
 * position, and then calls baseUpdate every frame. baseUpdate moves a shared offset toward 0
 * (elements in place) or toward 2 (pushed outward) and then repositions the elements. When the
 * offset reaches 2, or at once when animation is off, the game object deactivates itself.
 */
using UnityEngine;

public class BaseMenuControl : MonoBehaviour {
	// game state id
	public int MenuStateId;

	private float oldShiftVal;
	public bool isAnimEnabled = true; //if enabled the parent gameobject will false when the shiftval = 2

	//--start
	private float shiftVal = 2f;
	/// <summary>
	/// Offset used only by elements tagged EditorOnly; it jumps straight between 0 and 2, so those
	/// elements appear only after the slide-in ends.
	/// </summary>
	private float directShiftVal = 2f;
	private Transform[] transforms;
	private Vector3[] rootPositions;
	//shifting vectors
	private Vector3 vecLeftBottom;
	private Vector3 vecLeftTop;
	private Vector3 vecRightBottom;
	private Vector3 vecRightTop;
	private Vector3 vecMiddleBottom;
	private Vector3 vecMiddleTop;

	/// <summary>
	/// Must run before baseUpdate, because it fills the transform arrays that manageMenuItems
	/// reads.
	/// </summary>
	public void baseStart () {

		if(isAnimEnabled) {
		vecLeftBottom = new Vector3(-1f, -1f, 0f);
		vecLeftTop = new Vector3(-1f, 1f, 0f);
		vecRightBottom = new Vector3(1f, -1f, 0f);
		vecRightTop = new Vector3(1f, 1f, 0f);
		//
		vecMiddleBottom = new Vector3(0f, -1f, 0f);
		vecMiddleTop = new Vector3(0f, 1f, 0f);

		shiftVal = 1f;

		directShiftVal = 1f;

		// The result includes this object's own transform, so the root moves too unless it is
		// tagged noAnimGui.
		transforms = gameObject.GetComponentsInChildren<Transform>();
		rootPositions  = new Vector3[transforms.Length];
		for(int i = 0; i < rootPositions.Length; i++) {
			rootPositions[i] = new Vector3(transforms[i].localPosition.x, transforms[i].localPosition.y, transforms[i].localPosition.z);
		}	

		// oldShiftVal is still 0 here, so the skip check does not fire and the first layout
		// happens.
		manageMenuItems(); 

		} //--is anim enabled
	}
	//--update
	public void baseUpdate () {

		if(isAnimEnabled) {
			// Saves the value from before this frame's step so manageMenuItems can skip frames
			// where nothing moved.
			oldShiftVal = shiftVal;

			if(GameLogic.CURRENT_GAME_STATE == MenuStateId) {
				if(shiftVal > 0f) {
					// At 3 units per second, sliding in from 1 to 0 takes about a third of a
					// second, and sliding out from 0 to 2 takes about two thirds.
					shiftVal -= Time.smoothDeltaTime * 3f;
				}
				if(shiftVal < 0f) {
					shiftVal = 0f;
				}
				if(shiftVal == 0f) {
					directShiftVal = 0f;
				} else {
					directShiftVal = 2f;
				}
			} else if(shiftVal < 2f) {

				shiftVal += Time.smoothDeltaTime * 3f;
				if(shiftVal > 2f) {
					shiftVal = 2f;
				}
				directShiftVal = 2f;

			} else {
				// The menu is fully pushed out and is no longer the active state.
				gameObject.SetActive(false);
			}
			
			manageMenuItems(); 

		} else {
			if(GameLogic.CURRENT_GAME_STATE != MenuStateId) {
				gameObject.SetActive(false);
			}
		} //==is anim enabled
	}
	//--manage menu items ---
	private void manageMenuItems() {
		float middle = 0.5f;

		//animation skip
		if(shiftVal == oldShiftVal) {
			return;
		}

		float shiftValue = 0f;

		for(int i = 0; i < transforms.Length; i++) {
		
			if(!transforms[i].tag.Equals("noAnimGui")) {
			
				if(!transforms[i].tag.Equals("EditorOnly")) {
					shiftValue = shiftVal;
				} else {
					shiftValue = directShiftVal;
				}

				//anim

				Vector3 pos = rootPositions[i];

				// Each element moves away from the point 0.5 along the direction of its quadrant;
				// for example (0.8, 0.2) at offset 1 becomes (1.8, -0.8).
				if(pos.x == middle && pos.y > middle) {
					transforms[i].localPosition = pos + (vecMiddleTop * shiftValue);
			
				} else if(pos.x == middle && pos.y < middle) {
					transforms[i].localPosition = pos + (vecMiddleBottom * shiftValue);
			
				} else if(pos.x > middle && pos.y < middle) {

					transforms[i].localPosition = pos + (vecRightBottom * shiftValue);

				} else if(pos.x < middle && pos.y < middle) {

					transforms[i].localPosition = pos + (vecLeftBottom * shiftValue);

				} else if(pos.x > middle && pos.y > middle) {

					transforms[i].localPosition = pos + (vecRightTop * shiftValue);

				} else if(pos.x < middle && pos.y > middle) {

					transforms[i].localPosition = pos + (vecLeftTop * shiftValue);

				} else {
					// Elements with y exactly 0.5 end up here and are pushed left.
					transforms[i].localPosition = pos + (Vector3.left * shiftValue);

				}

			}
			
		}
	}

}
