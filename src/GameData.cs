/*
 * Holds one shared instance that owns the language settings and the player record. It saves that
 * record to two one-line text files under the persistent data path. loadData reads the player file
 * first and the file-data file second. It then applies the stored language index and applies mute
 * to objects tagged Audio. Editor data is written into the Resources folder and read back through
 * Resources.Load.
 */
using UnityEngine;
using System.IO;

public class GameData {
	public bool isDebug=false;
	private bool debug_isiPad=false;
	public bool isEveryplayEnable=false;

	public string APPID="YOUR_STORE_APP_ID";

	private static GameData self;

	public LanguageData lanData = new LanguageData();
	public PlayerData pd=new PlayerData();
	


	public  GameData(){


	}
	
	/// <summary>
	/// Creates the shared instance on the first call, and later calls return that same object.
	/// </summary>
	public static GameData instance(){
		if(self == null){
			self = new GameData();
			self.APPID="YOUR_APP_ID";
		}
		return self;
	}


	public bool isiPad(){
		return false;
	}
	public void UpdateMusicAndSound(){
		GameObject[] obj=GameObject.FindGameObjectsWithTag("Audio");
		foreach(var o in obj)
		{
			// A mute value of 1 silences each AudioSource, and any other value unmutes it.
			if(pd.mute==1)
			{
				o.GetComponent<AudioSource>().mute=true;
			}
			else
			{
				o.GetComponent<AudioSource>().mute=false;
			}
		}

	}
	public void loadData(){
		loadPlayerData();
		loadFileData();
	}
	void loadPlayerData(){
		StreamReader sr = null;
		// If the file is missing, it is first written from the current in-memory values, so the
		// read below finds a line; that write needs the Script object's Main component.
		if(!File.Exists(Application.persistentDataPath+ "/" +"PlayerData"+".txt")){
			savePlayerData();
		}
		sr = File.OpenText(Application.persistentDataPath+ "/" +"PlayerData"+".txt");		
		string str=(sr.ReadLine());
		sr.Close();
		sr.Dispose();
		pd.initialize(str);
	}
	public void savePlayerData(){
		FileInfo fullSaveFile = new FileInfo(Application.persistentDataPath+ "/" +"PlayerData"+".txt");
		StreamWriter sw = fullSaveFile.CreateText();
		sw.WriteLine(pd.serialize());		
		sw.Close();
		sw.Dispose();
	}

	void loadFileData(){
		StreamReader sr = null;
		if(!File.Exists(Application.persistentDataPath+ "/" +"FileData"+".txt")){
			saveFileData();
		}
		sr = File.OpenText(Application.persistentDataPath+ "/" +"FileData"+".txt");		
		string str=(sr.ReadLine());
		sr.Close();
		sr.Dispose();
		pd.initializeWithFileData(str);
		// The language comes from lanType cast straight to the enum, so this must follow
		// initializeWithFileData.
		lanData.type=(LanguageData.LanType)pd.lanType;
	}
	public void saveFileData(){
		FileInfo fullSaveFile = new FileInfo(Application.persistentDataPath+ "/" +"FileData"+".txt");
		StreamWriter sw = fullSaveFile.CreateText();
		sw.WriteLine(pd.serializeFileData());		
		sw.Close();
		sw.Dispose();
	}

	public void SaveEditorData(string data){
		Debug.Log("devuser"+Application.dataPath);

		FileInfo fullSaveFile = new FileInfo(Application.dataPath + "/" + "Resources"+ "/" +"EditorData"+".txt");
		StreamWriter sw = fullSaveFile.CreateText();
		sw.WriteLine(data);		
		sw.Close();
		sw.Dispose();
	}
	public string LoadEditorData(){
		Debug.Log("devuser"+Application.dataPath);

		TextAsset txt = Resources.Load("EditorData") as TextAsset;
		return txt.text;
	}
}
