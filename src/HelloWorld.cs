/*
 * Runs the title screen: Start shrinks the backgrounds, title and tap images to zero and grows
 * them back with DOTween tweens. A timed Invoke chain runs ShowCircle, then ActiveCircle after
 * 2.5s, then tapcircle, which sets isTap and starts the pulsing tapEdgeLoop. A mouse press while
 * isTap is set enters endless mode, and ShowMenu cuts the intro short to show the mode buttons.
 * The mode entry methods move the camera and set the mode on the Main component of the object
 * named "Script", but act only while that mode is None. A locked mode opens a purchase dialog
 * through ShowDialog, which stores the value that Unlock later sends.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class HelloWorld : MonoBehaviour {

	public GameObject ResponderDialog;
	/// <summary>
	/// ShowDialog sets this (GotoChallengeAdvertMode passes 1, GotoTimeMode passes 2), and Unlock
	/// passes it to BuyProducts, so before any dialog opens it is still 0.
	/// </summary>
	int mode;

	public Image bg;
	public Image cbg;
	public GameObject title;
	public Image tap;
	public Image tapedge;
	public GameObject lockChallengeModeImage;
	public GameObject lockTimeModeImage;

	public Button EndlessBtn;
	public Button AdvertBtn;
	public Button TimeBtn;
	public Button SkinBtn;

	SpriteRenderer spriteR;
	public Sprite challengeImage;
	public Sprite timeImage;

	/// <summary>
	/// isTap is true only from tapcircle until the first press or ShowMenu, and it gates both
	/// Update and the tapEdgeLoop repeat; once ShowMenu sets isMenu, nothing here clears it.
	/// </summary>
	bool isTap ,isMenu;

	// Use this for initialization
	void Start () {
		// Every intro element starts at zero scale so the tweens can grow it; the title waits 2s
		// and then grows over 1s.
		bg.transform.localScale = Vector3.zero;
		tap.transform.localScale = Vector3.zero;
		tapedge.transform.localScale = Vector3.zero;
		cbg.transform.localScale = Vector3.zero;
		title.transform.localScale = Vector3.zero;
		title.transform.DOScale(new Vector3(1,1,0),1f).SetDelay(2).SetEase(Ease.OutBack);

		ShowCircle ();
		// Line stays hidden until ActiveCircle runs at 2.5s, after the 2s bg growth has finished.
		transform.Find("Line").gameObject.SetActive (false);
		Invoke ("ActiveCircle" ,2.5f);

		//skin btn
		SkinBtn.gameObject.SetActive(false);

		EndlessBtn.gameObject.SetActive (false);
		AdvertBtn.gameObject.SetActive (false);
		TimeBtn.gameObject.SetActive (false);

		// None is the state in which the GoTo methods accept input.
		GameObject.Find ("Script").GetComponent<Main> ().mode = Main.PlayMode.None;		
	}

	public void LocalizeTitle() {
		// Any language other than English or ChineseT falls through to the zh_title branch, so
		// exactly one title child is active.
		if (GameData.instance ().lanData.type == LanguageData.LanType.English) {
			//英文
			title.transform.Find("en_title").gameObject.SetActive(true);
			title.transform.Find("zht_title").gameObject.SetActive(false);
			title.transform.Find("zh_title").gameObject.SetActive(false);
		}else if(GameData.instance ().lanData.type == LanguageData.LanType.ChineseT){
			//繁體
			title.transform.Find("en_title").gameObject.SetActive(false);
			title.transform.Find("zht_title").gameObject.SetActive(true);
			title.transform.Find("zh_title").gameObject.SetActive(false);
		}else{
			//简体中文
			title.transform.Find("en_title").gameObject.SetActive(false);
			title.transform.Find("zht_title").gameObject.SetActive(false);
			title.transform.Find("zh_title").gameObject.SetActive(true);
		}
	}

	void Update(){
		if (Input.GetMouseButtonDown (0) && isTap) {
			GoToEndlessMode();
			// isTap is cleared after the call, so one press enters endless mode only once.
			isTap = false;
		}
	}

	void ShowCircle(){
		bg.transform.DOScale (new Vector3 (1, 1 ,0), 2f);
	}

	void ActiveCircle(){
		cbg.transform.DOScale (new Vector3 (1, 1 ,0), 1f);
		transform.Find("Line").gameObject.SetActive (true);
		transform.Find ("Line").DOScale (new Vector3 (1, 1, 0), 1f).SetEase (Ease.InBack);
		// Once the menu is showing, the tap prompt is not scheduled.
		if( !isMenu ){
			Invoke("tapcircle" ,1f);
		}
	}

	void tapcircle(){
		tap.transform.DOScale (new Vector3 (1, 1, 0), 1f);
		// The pulse starts 1s later, when the tap image has finished growing, and it runs only if
		// isTap is still set by then.
		Invoke("tapEdgeLoop", 1f);
		if( !isMenu ){
			isTap = true;
		}
	}

	void tapEdgeLoop(){
		// Each pass resets the edge to 0.7 scale and opaque white, then grows it to 1.2 and fades
		// it to alpha 0 over 2s; the fade's OnComplete calls this method again, so the pulse
		// repeats every 2s until isTap goes false.
		if (isTap) {
			tapedge.transform.localScale = new Vector3(0.7f, 0.7f, 0);
			tapedge.GetComponent<Image>().color = Color.white;
			tapedge.transform.DOScale(new Vector3(1.2f, 1.2f, 0f), 2f);
			tapedge.GetComponent<Image>().DOFade(0, 2f).OnComplete(tapEdgeLoop);
		}
	}

	public void ShowMenu(){
		isTap = false;
		isMenu = true;
		// This cancels pending ActiveCircle, tapcircle and tapEdgeLoop calls on this component, so
		// the intro cannot resume over the menu.
		CancelInvoke();
		// These scales are set directly instead of tweened, so the menu appears fully sized at
		// once.
		bg.transform.localScale = new Vector3 (1, 1, 0);
		cbg.transform.localScale = new Vector3 (1, 1, 0);
		transform.Find ("Line").gameObject.SetActive (false);
		title.transform.localScale = new Vector3(1,1,0);

		tap.gameObject.SetActive(false);
		AdvertBtn.gameObject.SetActive (true);
		EndlessBtn.gameObject.SetActive (true);
		TimeBtn.gameObject.SetActive (true);		
		SkinBtn.gameObject.SetActive(true);
		// A nonzero PlayerPrefs value marks the mode as unlocked and hides its lock image; the
		// default 0 leaves the lock shown.
		if (PlayerPrefs.GetInt ("lockChallengeMode",0) != 0) {
			lockChallengeModeImage.SetActive (false);
		}
		if (PlayerPrefs.GetInt ("lockTimeMode",0) != 0) {
			lockTimeModeImage.SetActive (false);
		}

		if (GameData.instance().isiPad() == true) {
			// On iPad the skin button is moved to a fixed local position.
			SkinBtn.transform.localPosition = new Vector3(-380,-387,0);
		}

		LocalizeTitle ();
		GameObject.Find ("Script").GetComponent<Main> ().mode = Main.PlayMode.None;
	}

	public void GoToEndlessMode(){
		// The check on None means presses during a game or camera move are ignored, so the mode is
		// not restarted.
		if (GameObject.Find ("Script").GetComponent<Main> ().mode == Main.PlayMode.None) {
			GameObject.Find ("Audio/button_2").GetComponent<AudioSource> ().Play ();
			// The camera moves to (0,0,-10) over 1s, and BackToMenu moves it back to y 12.2.
			iTween.MoveTo (Camera.main.gameObject, iTween.Hash (
				"position", new Vector3 (0, 0, -10)
				, "time", 1f
				, "easetype", iTween.EaseType.easeInBack));
			GameObject.Find ("Script").GetComponent<Main> ().mode = Main.PlayMode.Endless;
			// The board is cleaned before GoOnPlayerData runs, and then the endless UI is shown
			// while the other modes' UI is hidden.
			GameObject.Find ("Script").GetComponent<Main> ().CleanBoard ();
			GameObject.Find ("Script").GetComponent<Main> ().GoOnPlayerData ();
			GameObject.Find ("Script").GetComponent<GameUI> ().ShowPlayerUI ();
			GameObject.Find ("Script").GetComponent<AdvertMode> ().HideIntroduce ();
			GameObject.Find ("Script").GetComponent<TimeMode> ().HideTimeUI();
		}
	}

	public void GotoChallengeAdvertMode(){
		// With the key at 0 the mode is locked, so the purchase dialog opens instead.
		if (PlayerPrefs.GetInt ("lockChallengeMode",0) == 0) {
			ShowDialog(1);
		} 
		else if (GameObject.Find ("Script").GetComponent<Main> ().mode == Main.PlayMode.None) {
			GameObject.Find ("Audio/button_2").GetComponent<AudioSource> ().Play ();
			iTween.MoveTo (Camera.main.gameObject, iTween.Hash (
				"position", new Vector3 (0, 0, -10)
				, "time", 1f
				, "easetype", iTween.EaseType.easeInBack));
			// Unlike the endless and time paths, this one does not call CleanBoard.
			GameObject.Find ("Script").GetComponent<Main> ().mode = Main.PlayMode.Advert;
			GameObject.Find ("Script").GetComponent<AdvertMode> ().ShowIntroduce ();
			GameObject.Find ("Script").GetComponent<GameUI> ().HidePlayerUI ();
			GameObject.Find ("Script").GetComponent<TimeMode> ().HideTimeUI();
		}
	}

	public void Unlock(){
		// This uses the mode stored by the most recent ShowDialog.
		GameObject.Find ("ShopListener").GetComponent<ShopListener>().BuyProducts (mode);
	}

	public void GotoTimeMode(){
		if (PlayerPrefs.GetInt ("lockTimeMode",0) == 0) {
			ShowDialog(2);
		}
		else if (GameObject.Find ("Script").GetComponent<Main> ().mode == Main.PlayMode.None) {
			GameObject.Find ("Audio/button_2").GetComponent<AudioSource> ().Play ();
			iTween.MoveTo (Camera.main.gameObject, iTween.Hash (
				"position", new Vector3 (0, 0, -10)
				, "time", 1f
				, "easetype", iTween.EaseType.easeInBack));
			GameObject.Find ("Script").GetComponent<Main> ().mode = Main.PlayMode.Time;
			GameObject.Find ("Script").GetComponent<Main> ().CleanBoard ();
			GameObject.Find ("Script").GetComponent<GameUI> ().HidePlayerUI ();
			GameObject.Find ("Script").GetComponent<AdvertMode> ().HideIntroduce ();
			GameObject.Find ("Script").GetComponent<TimeMode> ().StartChallenge ();
		}
	}

	public void ShowDialog(int mode){
		// The parameter has the same name as the field, so this.mode is needed to store it.
		this.mode = mode;

		ResponderDialog.gameObject.SetActive (true);
		GameObject MenuButton = ResponderDialog.transform.Find ("MenuButton").gameObject;
		GameObject RetryButton = ResponderDialog.transform.Find ("RetryButton").gameObject;
		GameObject GetBtn = ResponderDialog.transform.Find ("GetBtn").gameObject;
		GameObject WordText = ResponderDialog.transform.Find ("WordText").gameObject;
		GameObject bgbutton = ResponderDialog.transform.Find ("bgbutton").gameObject;
		GameObject Words = ResponderDialog.transform.Find ("Words").gameObject;

		Sprite sp = Resources.Load ("tips", typeof(Sprite)) as Sprite;
		Sprite sp2 = Resources.Load ("tips2", typeof(Sprite)) as Sprite;
		// Mode 1 gets the tips sprite and challenge texts; any other value gets tips2 and the time
		// texts.
		if (mode == 1) {
			GetBtn.GetComponent<Image> ().sprite = sp;
			WordText.GetComponent<Text>().text = "解锁挑战模式";
			Words.GetComponent<Text>().text = "是否花一元解锁挑战模式？";
		} 
		else {
			GetBtn.GetComponent<Image> ().sprite = sp2;
			WordText.GetComponent<Text>().text = "解锁计时模式";
			Words.GetComponent<Text>().text = "是否花一元解锁计时模式？";
		}
		// Only the get button is shown, while MenuButton and RetryButton, children of the same
		// dialog, are hidden.
		GetBtn.SetActive (true);
		MenuButton.SetActive (false);
		RetryButton.SetActive (false);

		Color fadeColor = bgbutton.GetComponent<Image> ().color;
		// The backdrop fades to half alpha over 1s.
		fadeColor.a = 0.5f;
		// The backdrop button stays disabled during the 1s fade-in and is re-enabled by
		// enableClosePromotion, so a click cannot close the dialog while it opens.
		bgbutton.GetComponent<Button> ().enabled = false;
		bgbutton.GetComponent<Image> ().DOColor (fadeColor, 1).OnComplete (enableClosePromotion);

		ResponderDialog.transform.Find ("WordText").GetComponent<Text> ().DOFade (1, 0.5f);
		ResponderDialog.transform.Find ("Words").GetComponent<Text> ().DOFade (1, 0.5f);
		ResponderDialog.transform.Find ("Price").GetComponent<Text> ().DOFade (1, 0.5f);
		// LINE starts at zero width and widens after 0.3s.
		ResponderDialog.transform.Find ("LINE").transform.localScale = new Vector3 (0, 1, 0);
		ResponderDialog.transform.Find ("LINE").DOScale (Vector3.one, 0.5f).SetEase (Ease.OutBack).SetDelay (0.3f);
		ResponderDialog.transform.Find ("GetBtn").GetComponent<Image> ().DOFade (1, 0.5f);
		ResponderDialog.transform.Find ("Image").transform.localScale = Vector3.zero;
		// On iPad the panel grows to 1.4 times its height.
		if (GameData.instance().isiPad() == true) {
			ResponderDialog.transform.Find ("Image").DOScale (new Vector3(1,1.4f,0), 0.5f).SetEase (Ease.OutBack);
		} else {
			ResponderDialog.transform.Find ("Image").DOScale (Vector3.one, 0.5f).SetEase (Ease.OutBack);
		}
		// The panel turns to 90 degrees while it grows, and HideDialog turns it back to 0.
		ResponderDialog.transform.Find ("Image").DORotate (new Vector3 (0, 0, 90), 0.5f, RotateMode.Fast).SetEase (Ease.OutBack);

	}

	void enableClosePromotion(){
		GameObject bgbutton = ResponderDialog.transform.Find ("bgbutton").gameObject;
		bgbutton.GetComponent<Button> ().enabled = true;
	}

	public void HideDialog(){
		GameObject MenuButton = ResponderDialog.transform.Find ("MenuButton").gameObject;
		GameObject RetryButton = ResponderDialog.transform.Find ("RetryButton").gameObject;
		GameObject GetBtn = ResponderDialog.transform.Find ("GetBtn").gameObject;
		GameObject bgbutton = ResponderDialog.transform.Find ("bgbutton").gameObject;
		// These steps reverse the ShowDialog animations.
		ResponderDialog.transform.Find ("WordText").GetComponent<Text> ().DOFade (0, 0.5f);
		ResponderDialog.transform.Find ("Words").GetComponent<Text> ().DOFade (0, 0.5f);
		ResponderDialog.transform.Find ("Price").GetComponent<Text> ().DOFade (0, 0.5f);
		ResponderDialog.transform.Find ("LINE").DOScale (new Vector3 (0, 1, 0), 0.35f).SetEase (Ease.InBack);
		ResponderDialog.transform.Find ("GetBtn").GetComponent<Image> ().DOFade (0, 0.5f);
		ResponderDialog.transform.Find ("Image").DOScale (Vector3.zero, 0.35f).SetEase (Ease.InBack);
		ResponderDialog.transform.Find ("Image").DORotate (Vector3.zero, 0.35f, RotateMode.Fast).SetEase (Ease.InBack);
		Color fadeColor = bgbutton.GetComponent<Image> ().color;
		fadeColor.a = 0.0f;
		// The backdrop fade waits 0.5s for the other fades to end, and HidePromotion then
		// deactivates the dialog at about 1s.
		bgbutton.GetComponent<Image> ().DOColor (fadeColor, 0.5f).OnComplete (HidePromotion).SetDelay (0.5f);
		// The button is disabled at once, so a second click cannot start another hide.
		bgbutton.GetComponent<Button> ().enabled = false;

	}

	void HidePromotion(){
		ResponderDialog.gameObject.SetActive (false);		
	}

	public void BackToMenu(){
		// Nothing happens while the settings panel is showing.
		if (GameObject.Find ("Script").GetComponent<GameUI> ().isShowSetting == false) {
			GameObject.Find ("Script").GetComponent<Main> ().isGameStart = false;
			iTween.MoveTo (Camera.main.gameObject, iTween.Hash (
				"position", new Vector3 (0, 12.2f, -10)));
			// The mode is read before it is reset, so player data is saved only when leaving
			// endless mode.
			if (GameObject.Find ("Script").GetComponent<Main> ().mode == Main.PlayMode.Endless) {
				GameData.instance ().savePlayerData ();
			}
			GameObject.Find ("Script").GetComponent<Main> ().mode = Main.PlayMode.None;
			// At level 0 ShowMenu is not called, so the menu buttons are not shown here.
			if (GameData.instance ().pd.level > 0) {
				ShowMenu ();
			}
			// ShowMenu's CancelInvoke runs before this Invoke, so the delayed board clear is not
			// cancelled.
			Invoke ("ClearBoard", 0.5f);
		}
	}

	void ClearBoard(){
		GameObject.Find ("Script").GetComponent<Main> ().CleanBoard ();
	}

	public void ExitAdvertMode(){
		GameObject.Find ("Script").GetComponent<AdvertMode> ().StopChallenge();
	}

	public void ExitTimeMode(){
		GameObject.Find ("Script").GetComponent<TimeMode> ().StopChallenge();
	}
}
