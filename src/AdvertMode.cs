/*
 * Shows or hides one introduction panel; stopping a challenge only hides it.
 */
using UnityEngine;

public class AdvertMode : MonoBehaviour {

	public GameObject introduce;

	public void ShowIntroduce(){
		introduce.SetActive (true);
	}

	public void HideIntroduce(){
		introduce.SetActive (false);
	}

	public void StopChallenge(){
		HideIntroduce ();
	}
}
