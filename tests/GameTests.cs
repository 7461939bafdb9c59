/*
 * Checks the game's flow through the scene that Scene.Build makes. Each test drives frames with
 * Host.Run, taps with Host.Click and calls HelloWorld's public methods, then reads active objects,
 * texts, scales, colors, save files and PlayerPrefs. The constructor resets Host, the store's paid
 * flag and GameData's static field, and points saving at a new temporary folder, so a test sees
 * saved data only if it writes a file with Save first. Host.Run(s) runs round(s*60) frames of 1/60
 * s, so every duration here is scene time, not wall time.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static, so the tests share one class and run one after another, each on a new scene.
public class GameTests {
	readonly HelloWorld hello;
	readonly Main main;
	/// <summary>
	/// Each test instance gets its own new temporary folder for the save files.
	/// </summary>
	readonly string saved = Directory.CreateTempSubdirectory().FullName;

	public GameTests() {
		Host.Reset();
		Store.paid = false;
		// Sets GameData's private static field self back to null through reflection, so whatever
		// an earlier test left there is dropped.
		typeof(GameData).GetField("self", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		// This must happen before the first frame, because Main.Start loads the saved data during
		// that frame.
		Application.persistentDataPath = saved;
		hello = Scene.Build();
		main = GameObject.Find("Script").GetComponent<Main>();
	}

	static bool Shown(string name) => GameObject.Find(name) != null;
	/// <summary>
	/// Needs the object to be active, since Find returns null for a hidden one.
	/// </summary>
	static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
	/// <summary>
	/// Writes one line into the test's folder; the tests call it before their first frame, so
	/// Main.Start's load reads it.
	/// </summary>
	void Save(string file, string line) => File.WriteAllText(Path.Combine(saved, file), line + "\n");

	// Opens a mode's dialog and buys it, the store answering paid for this call only.
	void Buy(Action openDialog) {
		openDialog();
		// Store.Buy answers at once with the current paid flag, so paid is true only while Unlock
		// runs and no other purchase is answered paid.
		Store.paid = true;
		hello.Unlock();
		Store.paid = false;
		// The 1.5 s let the dialog fade out and the menu show before the caller checks them.
		Host.Run(1.5f);
	}

	[Fact]
	public void IntroGrowsEverythingInAndLoopsTheEdgePulse() {
		Host.Run(1);
		Assert.Equal(Vector3.zero, hello.title.transform.localScale);
		Assert.InRange(hello.bg.transform.localScale.x, 0.4f, 0.6f);
		Assert.False(Shown("HelloWorld/Line") || Shown("EndlessBtn") || Shown("AdvertBtn") || Shown("TimeBtn") || Shown("SkinBtn"));
		Assert.Equal(Main.PlayMode.None, main.mode);
		Host.Run(4);
		// localScale starts at Vector3.one, yet z ends at 0, so the tweens that grow these
		// elements end at z 0.
		foreach (var grown in new[] { hello.title.transform, hello.bg.transform, hello.cbg.transform, hello.tap.transform, hello.transform.Find("Line") })
			Assert.Equal(new Vector3(1, 1, 0), grown.localScale);
		Host.Run(2);
		// After 7 s the edge pulse is part way through, so its scale and alpha are checked against
		// a range, not an exact value.
		Assert.InRange(hello.tapedge.transform.localScale.x, 0.75f, 0.9f);
		Assert.InRange(hello.tapedge.color.a, 0.6f, 0.9f);
	}

	[Fact]
	public void OneTapOnceArmedStartsEndlessPlayFromTheSavedRecord() {
		// As the asserts here and in the later tests show, the first '^' field is pd.tips, the
		// fourth is the board that GoOnPlayerData restores, and the fifth is the comma-separated
		// tips pool.
		Save("PlayerData.txt", "4^3^1^b,1,2,3^x,y^0^0^0,1,1,1");
		Host.Run(1);
		// The tap at 1 s, during the intro, leaves the mode None even 3 s later; only the next tap
		// starts endless play.
		Host.Click();
		Host.Run(3);
		Assert.Equal(Main.PlayMode.None, main.mode);
		Host.Click();
		Host.Run(1.5f);
		Assert.Equal(Main.PlayMode.Endless, main.mode);
		// Entering play moved the camera down from (0,12.2,-10) to (0,0,-10).
		Assert.Equal("(0,0,-10)", Camera.main.transform.position.ToString());
		Assert.True(GameObject.Find("Audio/button_2").GetComponent<AudioSource>().isPlaying);
		Assert.Equal("b,1,2,3", main.GetSaveData());
		Assert.Equal(new[] { "x", "y" }, main.EM.tipsPool);
		Assert.True(Shown("PlayerUI"));
		Assert.False(Shown("Introduce") || Shown("TimeUI"));

		// Going straight back to endless play after CleanBoard shows the untouched board right
		// away, with no frames run in between.
		main.CleanBoard();
		hello.GoToEndlessMode();
		Assert.Equal("default,0,0,0", main.GetSaveData());
		// With the mode forced back to None, a further tap must not start endless play again.
		main.mode = Main.PlayMode.None;
		Host.Click();
		Host.Run(1);
		Assert.Equal(Main.PlayMode.None, main.mode);
	}

	[Fact]
	public void ShowMenuCancelsTheIntroAndShowsTheLockedMenu() {
		Host.Run(1);
		// ShowMenu at 1 s cuts the intro short: bg and title are at full scale at once, with no
		// frames run.
		hello.ShowMenu();
		Assert.Equal(new Vector3(1, 1, 0), hello.bg.transform.localScale);
		Assert.Equal(new Vector3(1, 1, 0), hello.title.transform.localScale);
		Host.Run(5);
		Assert.True(Shown("EndlessBtn") && Shown("AdvertBtn") && Shown("TimeBtn") && Shown("SkinBtn"));
		Assert.True(Shown("lockChallengeMode") && Shown("lockTimeMode"));
		Assert.False(Shown("HelloWorld/Line") || Shown("HelloWorld/tap"));
		// With no FileData saved, only zh_title is shown.
		Assert.True(Shown("HelloWorld/title/zh_title"));
		Assert.False(Shown("HelloWorld/title/en_title") || Shown("HelloWorld/title/zht_title"));
		// Changing lanData.type and calling ShowMenu again swaps the visible title child without
		// any frame.
		foreach (var (language, title) in new[] { (LanguageData.LanType.English, "en_title"), (LanguageData.LanType.ChineseT, "zht_title") }) {
			GameData.instance().lanData.type = language;
			hello.ShowMenu();
			Assert.Equal(new[] { title }, new[] { "en_title", "zht_title", "zh_title" }.Where(t => Shown("HelloWorld/title/" + t)));
		}
		// A tap on the menu doesn't start play.
		Host.Click();
		Host.Run(1);
		Assert.Equal(Main.PlayMode.None, main.mode);
	}

	[Fact]
	public void ChallengeModeOffersItsUnlockThenShowsItsIntroduction() {
		Host.Frame();
		hello.GotoChallengeAdvertMode();
		// Before the mode is bought, the call only opens the dialog with its offer text and the
		// "tips" sprite, and the mode stays None.
		Assert.Equal("是否花一元解锁挑战模式？", Text("ResponderDialog/Words"));
		Assert.Equal("tips", GameObject.Find("ResponderDialog/GetBtn").GetComponent<Image>().sprite.name);
		Assert.Equal(Main.PlayMode.None, main.mode);
		Buy(hello.GotoChallengeAdvertMode);
		// Once bought, the same call enters the mode.
		hello.GotoChallengeAdvertMode();
		Host.Run(1.5f);
		Assert.Equal(Main.PlayMode.Advert, main.mode);
		Assert.Equal("(0,0,-10)", Camera.main.transform.position.ToString());
		Assert.True(Shown("Introduce"));
		Assert.False(Shown("PlayerUI") || Shown("TimeUI"));
		hello.ExitAdvertMode();
		Assert.False(Shown("Introduce"));
	}

	[Fact]
	public void TimedModeOffersItsUnlockThenCountsDownUntilExited() {
		Host.Frame();
		hello.GotoTimeMode();
		Assert.Equal("是否花一元解锁计时模式？", Text("ResponderDialog/Words"));
		Assert.Equal("tips2", GameObject.Find("ResponderDialog/GetBtn").GetComponent<Image>().sprite.name);
		Buy(hello.GotoTimeMode);
		// A saved board is restored by GoOnPlayerData, yet timed play starts from the untouched
		// board, as the GetSaveData assert below shows.
		GameData.instance().pd.data = "b,1";
		main.GoOnPlayerData();
		hello.GotoTimeMode();
		Host.Run(2.5f);
		Assert.Equal(Main.PlayMode.Time, main.mode);
		Assert.Equal("default,0,0,0", main.GetSaveData());
		// "58" is CeilToInt of the time left from 60, so between 57 and 58 s remain: the countdown
		// ran for 2 to 3 s of the 150 frames.
		Assert.Equal("58", Text("TimeUI/TimeText"));
		hello.ExitTimeMode();
		Host.Run(1);
		Assert.False(Shown("TimeUI"));
		// Update writes the text only while counting, so the unchanged "58" one second after
		// ExitTimeMode shows that counting stopped at exit.
		Assert.Equal("58", GameObject.Find("Script").GetComponent<TimeMode>().timeText.text);
	}

	[Fact]
	public void TheCountdownStopsAtZero() {
		var time = GameObject.Find("Script").GetComponent<TimeMode>();
		// StartChallenge copies the limit of 1 into the time left. Two seconds of frames drive it
		// below zero, where Update clamps it to 0 and stops, so the text reads "0" and not a
		// negative number.
		time.timeLimit = 1;
		time.StartChallenge();
		Host.Run(2);
		Assert.Equal("0", time.timeText.text);
	}

	[Fact]
	public void DialogFadesInWithTheBackdropDisabledAndOutBeforeItHides() {
		Host.Frame();
		// The backdrop button stays disabled while the dialog fades in and is enabled by 1.1 s,
		// with the backdrop at alpha 0.5 and the words at 1.
		hello.ShowDialog(1);
		var backdrop = GameObject.Find("ResponderDialog/bgbutton");
		Assert.False(backdrop.GetComponent<Button>().enabled);
		Host.Run(1.1f);
		Assert.True(backdrop.GetComponent<Button>().enabled);
		Assert.Equal(0.5f, backdrop.GetComponent<Image>().color.a, 3);
		Assert.Equal(1, GameObject.Find("ResponderDialog/Words").GetComponent<Text>().color.a, 3);
		hello.HideDialog();
		// HideDialog disables the backdrop at once, and the dialog stays active for between 0.9
		// and 1.1 s more.
		Assert.False(backdrop.GetComponent<Button>().enabled);
		Host.Run(0.9f);
		Assert.True(Shown("ResponderDialog"));
		Host.Run(0.2f);
		Assert.False(Shown("ResponderDialog"));
	}

	[Fact]
	public void UnlockBuysTheOfferedModeOnlyWhenPaid() {
		Host.Frame();
		hello.GotoTimeMode();
		// With paid false the store answers unpaid, so ShopListener only logs and returns: no flag
		// is set and the dialog stays open.
		hello.Unlock();
		Host.Run(1.5f);
		Assert.Equal(0, PlayerPrefs.GetInt("lockTimeMode", 0));
		Assert.True(Shown("lockTimeMode") && Shown("ResponderDialog"));
		Buy(hello.GotoTimeMode);
		Assert.Equal(1, PlayerPrefs.GetInt("lockTimeMode", 0));
		// Each product is named after its own lock flag, so buying the timed mode sets only
		// lockTimeMode.
		Assert.Equal(0, PlayerPrefs.GetInt("lockChallengeMode", 0));
		Assert.False(Shown("lockTimeMode") || Shown("ResponderDialog"));
		Assert.True(Shown("lockChallengeMode") && Shown("TimeBtn"));
	}

	[Fact]
	public void BackToMenuSavesEndlessProgressUnlessSettingsShow() {
		Save("PlayerData.txt", "4^3^1^b,1,2,3^x^0^0^0,1,1,1");
		Host.Frame();
		hello.GoToEndlessMode();
		Host.Run(1.5f);
		GameData.instance().pd.tips = 9;
		var ui = GameObject.Find("Script").GetComponent<GameUI>();
		// While isShowSetting is true, BackToMenu leaves endless play running.
		ui.isShowSetting = true;
		hello.BackToMenu();
		Host.Run(1.5f);
		Assert.Equal(Main.PlayMode.Endless, main.mode);
		ui.isShowSetting = false;
		hello.BackToMenu();
		// The record is written at once, with no frame needed, and the tips value of 9 comes
		// first.
		Assert.StartsWith("9^3^1^b,1,2,3^x^", File.ReadAllText(Path.Combine(saved, "PlayerData.txt")));
		Assert.Equal(Main.PlayMode.None, main.mode);
		Assert.True(Shown("EndlessBtn"));
		// At 0.4 s the saved board is still in place; by 1.1 s it is back to the untouched board
		// and the camera is at its start height.
		Host.Run(0.4f);
		Assert.Equal("b,1,2,3", main.GetSaveData());
		Host.Run(0.7f);
		Assert.Equal("default,0,0,0", main.GetSaveData());
		Assert.Equal("(0,12.2,-10)", Camera.main.transform.position.ToString());
	}

	[Fact]
	public void FirstRunWritesTheDefaultsAndReadsThemBack() {
		Host.Frame();
		// The first frame with an empty folder writes both default files.
		Assert.Equal("4^0^1^^^1^0^0,1,1,1", File.ReadAllLines(Path.Combine(saved, "PlayerData.txt"))[0]);
		Assert.Equal("7,0", File.ReadAllLines(Path.Combine(saved, "FileData.txt"))[0]);
		// skinlock is parsed from the record's last field, "0,1,1,1".
		Assert.Equal(new[] { 0, 1, 1, 1 }, GameData.instance().pd.skinlock);
	}

	[Fact]
	public void PlayerRecordRoundTripsKeepsTheSavedBoardAndWantsFourSkins() {
		Host.Frame();
		var pd = GameData.instance().pd;
		pd.initialize("2^5^0^b,1,2,3^x,y^0^2^0,0,1,1");
		main.GoOnPlayerData();
		Assert.Equal("2^5^0^b,1,2,3^x,y^0^2^0,0,1,1", pd.serialize());
		main.mode = Main.PlayMode.Endless;
		main.CleanBoard();
		// CleanBoard resets only Main's own board string, so the record still serializes
		// unchanged.
		Assert.Equal("2^5^0^b,1,2,3^x,y^0^2^0,0,1,1", pd.serialize());
		// A skin list with three entries makes initialize throw, since four are read.
		Assert.Throws<IndexOutOfRangeException>(() => pd.initialize("2^5^0^b^x^0^2^0,0,1"));
	}

	[Fact]
	public void FileDataSetsMuteAndLanguage() {
		Save("FileData.txt", "7,1");
		Host.Frame();
		var button = GameObject.Find("Audio/button_2").GetComponent<AudioSource>();
		Assert.True(button.mute && Shown("MusicMark"));
		// Reloading from a line with a single field keeps the earlier mute.
		Save("FileData.txt", "1");
		GameData.instance().loadData();
		Assert.True(button.mute);
		Assert.Equal(LanguageData.LanType.ChineseT, GameData.instance().lanData.type);
		GameData.instance().pd.mute = 0;
		// UpdateMusicUI reads pd.mute, so setting it to 0 first hides the mark and unmutes the
		// button.
		GameObject.Find("Script").GetComponent<GameUI>().UpdateMusicUI();
		Assert.False(button.mute || Shown("MusicMark"));
	}

	[Fact]
	public void EditorDataIsReadBack() {
		GameData.instance().SaveEditorData("level,1,2");
		// Compared after Trim, so whitespace added around the text on save or load doesn't matter.
		Assert.Equal("level,1,2", GameData.instance().LoadEditorData().Trim());
	}

	[Fact]
	public void ShadowIsABlackCopyOfTheSpriteReusedOnRefresh() {
		Host.Frame();
		var sprite = GameObject.Find("Sprite");
		// The shadow is a child named "shadow" of the sprite, reached with Transform.Find.
		var shadow = sprite.transform.Find("shadow");
		Assert.Equal(new Vector3(0.1f, -0.1f, 0), shadow.localPosition);
		Assert.Same(sprite.GetComponent<SpriteRenderer>().sprite, shadow.GetComponent<SpriteRenderer>().sprite);
		Assert.Equal(new Color(0, 0, 0, 0.5f), shadow.GetComponent<SpriteRenderer>().color);
		sprite.transform.localRotation.eulerAngles = new Vector3(0, 0, 30);
		sprite.GetComponent<GameObjectShadow>().Refresh();
		// Refresh reuses the existing child, which is still the only "shadow" among all objects,
		// and copies the sprite's new rotation to it.
		Assert.Single(Host.objects, o => o.name == "shadow");
		Assert.Equal(30, shadow.localRotation.eulerAngles.z);
	}

	[Fact]
	public void LoadingDotsRippleByCosine() {
		Host.Run(1);
		var dots = GameObject.Find("LoadingDots").GetComponent<LoadingDotMotion>();
		// At the same moment the three dots sit 0.5 radians apart in the cosine: cos 2, cos 2.5
		// and cos 3.
		Assert.Equal(MathF.Cos(2), dots.dot0.transform.localScale.x, 3);
		Assert.Equal(MathF.Cos(2.5f), dots.dot1.transform.localScale.y, 3);
		Assert.Equal(MathF.Cos(3), dots.dot2.transform.localScale.x, 3);
	}
}
