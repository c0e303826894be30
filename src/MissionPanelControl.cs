using UnityEngine;

public class MissionPanelControl : MonoBehaviour {

	public GUIText description, title;

	private string descText = string.Empty;

	// Use this for initialization
	void Start () {
		// Scales the font sizes once by Gh.getX; a second Start would scale them again.
		description.fontSize = (int)Gh.getX (description.fontSize);
		title.fontSize = (int)Gh.getX (title.fontSize);
	}
	
	// Update is called once per frame
	void Update () {
		// Reapplied every frame so text set before Start, or while the panel was inactive, still
		// appears.
		this.description.text = descText;
	}

	public void setDescText (string txt) {
		descText = txt;
	}
}
