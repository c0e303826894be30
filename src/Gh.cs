/*
 * Scales layout values from a 480x800 design to the current screen: getX by width, getY by height,
 * and getNormX by the aspect ratio over a fixed constant. init must run before any of them are
 * used.
 */
using UnityEngine;

public class Gh : MonoBehaviour {
	
    public static float guiRadio;
    private static float xCoef;
    private static float yCoef;
    private static float normXCoef;
    
	void Awake() {
		init();
	}
	
	public static void init() {
		guiRadio = (float)Screen.width / (float)Screen.height;
        xCoef = Screen.width / 480.0f;
        yCoef = Screen.height / 800.0f;
        normXCoef = guiRadio / 0.599374f;
	}
    
    public static float getX(float val) {
        return val * xCoef;
    }
    
    public static float getY(float val) {
        return val * yCoef;
    }
    
    public static float getNormX(float val) {
        return val * normXCoef;
    }
}
