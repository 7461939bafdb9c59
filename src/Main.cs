using UnityEngine;
using NM;

public class Main : MonoBehaviour {

	public enum PlayMode { None, Endless, Advert, Time }

	public PlayMode mode;
	public bool isGameStart;
	public ElementManager EM = new ElementManager();

	// The board's state is its save string; "default,0,0,0" is the untouched board.
	string board = "default,0,0,0";

	void Start () {
		GameData.instance ().loadData ();
	}

	public string GetSaveData(){
		return board;
	}

	public void CleanBoard(){
		board = "default,0,0,0";
	}

	// Continues the saved progress: the board (untouched where none was saved) and the tips pool.
	public void GoOnPlayerData(){
		PlayerData pd = GameData.instance ().pd;
		board = string.IsNullOrEmpty (pd.data) ? "default,0,0,0" : pd.data;
		EM.tipsPool = pd.pdTipsPool;
	}
}
