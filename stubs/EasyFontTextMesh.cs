// Stand-in for the EasyFont text mesh plug-in: a behaviour holding the text it shows.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
	public string Text = string.Empty;
}
