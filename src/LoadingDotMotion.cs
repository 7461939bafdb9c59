/*
 * Pulses three dots each frame by setting their scale to the cosine of a shared phase that
 * advances two radians per second, each dot lagging 0.5 radians behind.
 */
using UnityEngine;

public class LoadingDotMotion : MonoBehaviour {

	public GameObject dot0;
	public GameObject dot1;
	public GameObject dot2;

	float t;

	// Update is called once per frame
	void Update () {
		if (this.gameObject.activeSelf) {
			t += Time.deltaTime * 2f;
			float v = Mathf.Cos (t);
			dot0.transform.localScale = new Vector3 (v, v, 1);
			v = Mathf.Cos (t + 0.5f);
			dot1.transform.localScale = new Vector3 (v, v, 1);
			v = Mathf.Cos (t + 1.0f);
			dot2.transform.localScale = new Vector3 (v, v, 1);
		}
	}
}
