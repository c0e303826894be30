/*
 * Each frame, places the buy button, its texts and its icon in one of two fixed layouts chosen by
 * the social type, hiding the separator for type 1 and showing it for type 0. If social is
 * disabled or the type is any other value, the positions stay as they are.
 */
using UnityEngine;

public class BuyBtnControl : MonoBehaviour {
	
	public GameObject btn;
	public GameObject btnTitleText;
	public GameObject btnPriceText;
	public GameObject btnIcon;
	public GameObject or;

	void Update () {
	
		if(GameData.isSocialEnabled && GameData.socialType == 1) {
			or.SetActive(false);
			btn.transform.position = new Vector3(0.508762f,0.3186938f,4.287359f);
			btnTitleText.transform.position = new Vector3(-0.154164f,-0.3609599f,1.610163f);
			btnPriceText.transform.position = new Vector3(0.1560712f,-0.3609596f,1.610163f);
			btnIcon.transform.position = new Vector3(0.6712664f,0.3207285f,4.287359f);
			
		} else if(GameData.isSocialEnabled && GameData.socialType == 0) {
		or.SetActive(true);
		btn.transform.position = new Vector3(0.508762f,0.206926f,4.287359f);
		btnTitleText.transform.position = new Vector3(-0.154164f,-0.584495f,1.610163f);
		btnPriceText.transform.position = new Vector3(0.1560712f,-0.5844947f,1.610163f);
		btnIcon.transform.position = new Vector3(0.6712664f,0.2089612f,4.287359f);
		
		}
	}
}
