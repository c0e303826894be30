/*
 * On start during wide rows, places seven credits in a symmetric arc along z. One goes at the
 * object's z, and pairs go at plus and minus 1.5 * carpan * i, at heights 2 * sin(angle) for
 * angles 1, 0.75, 0.5 and 0.25, so the middle credit is highest.
 */
using UnityEngine;

public class SinCreditGenerator : MonoBehaviour {
    public GameObject creditPrefab;

	// Use this for initialization
	void Start () {
        if (BarrierGenerator.wideAreaCount > 0) {
            // Spacing grows with speed: a forwardCoef 5 above base gives carpan 1.4, so credits
            // sit 2.1 units apart.
            float carpan = 1 + Mathf.Max(0, (TombikController.forwardCoef - TombikController.baseForwardCoef) * 0.08f);
            float angle = 1; 
            for (int i = 0; i < 4; i++) {
                float sinVal = Mathf.Sin(angle) * 2;
                angle -= 0.25f;
                float plusZ = transform.position.z + i * 1.5f * carpan;
                float minusZ = transform.position.z - i * 1.5f * carpan;
                Instantiate(creditPrefab, new Vector3(transform.position.x, sinVal, plusZ), Quaternion.identity);
                if (i > 0) {
                    Instantiate(creditPrefab, new Vector3(transform.position.x, sinVal, minusZ), Quaternion.identity);
                }
            }
        } 
	}
}
