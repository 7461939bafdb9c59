/*
 * Runs a countdown. StartChallenge resets it to timeLimit and shows the panel, each Update lowers
 * it by the frame time and writes it rounded up, clamping at zero, and StopChallenge freezes it
 * and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeMode : MonoBehaviour {

	public GameObject timeUI;
	public Text timeText;
	public float timeLimit = 60;

	float timeLeft;
	bool isCounting;

	public void StartChallenge(){
		timeLeft = timeLimit;
		isCounting = true;
		timeUI.SetActive (true);
	}

	void Update(){
		if (isCounting) {
			timeLeft -= Time.deltaTime;
			// The run stops at zero.
			if (timeLeft <= 0) {
				timeLeft = 0;
				isCounting = false;
			}
			timeText.text = Mathf.CeilToInt (timeLeft).ToString ();
		}
	}

	public void StopChallenge(){
		isCounting = false;
		HideTimeUI ();
	}

	public void HideTimeUI(){
		timeUI.SetActive (false);
	}
}
