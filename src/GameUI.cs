/*
 * Toggles the player panel and the mute mark, which shows while the saved mute flag is 1, then has
 * GameData apply music and sound.
 */
using UnityEngine;

public class GameUI : MonoBehaviour {

	public bool isShowSetting;
	public GameObject playerUI;
	// Shown while the music is muted.
	public GameObject musicMark;

	public void ShowPlayerUI(){
		playerUI.SetActive (true);
	}

	public void HidePlayerUI(){
		playerUI.SetActive (false);
	}

	public void UpdateMusicUI(){
		musicMark.SetActive (GameData.instance ().pd.mute == 1);
		GameData.instance ().UpdateMusicAndSound ();
	}
}
