using UnityEngine;

/// <summary>
/// Keeps a GUI text showing the current head-start count, refreshed every frame.
/// </summary>
public class headStartBtnControl : MonoBehaviour
{
	public GUIText headstart;

	void Start ()
	{
		Gh.init();
		headstart.fontSize=(int)Gh.getX(headstart.fontSize);
	}
	void Update ()
	{
		headstart.text= GameData.HeadStartCount.ToString();
	}
}
