/*
 * Converts player progress and settings to and from the two save lines that GameData writes. The
 * progress line joins these fields with '^': tips, level, AD, data, the tips pool, firstHint,
 * skinID and the skin locks; initialize reads them back in that order. The settings line is
 * lanType and mute joined by a comma.
 */
using UnityEngine;
using System.Collections.Generic;
using NM;

public class PlayerData  {
	

	public int level;
	public int tips=4;
	public int AD=1;//0 no AD,1 has AD
	public string data;
	public List<string> pdTipsPool;
	public int firstHint=1;//1 first time play
	public int skinID;
	public List<int> skinlock;
	public int mute=0;

	public int lanType=7;
	//Constructor

	


	public  PlayerData(){
		
	}




	
	
	public string serialize(){
		
		string autoStr;
		if(GameObject.Find("Script").GetComponent<Main>().mode==Main.PlayMode.Endless){
			autoStr=GameObject.Find("Script").GetComponent<Main>().GetSaveData();
			// In endless mode, Main's live save replaces data unless it equals this literal, in
			// which case the previous data is kept.
			if (autoStr=="default,0,0,0"){
				autoStr=data;
			}
			
		}else{
			autoStr=data;
		}
		data=autoStr;
		string tipsPoolStr=string.Empty;
		pdTipsPool=GameObject.Find("Script").GetComponent<Main>().EM.tipsPool;
		if(pdTipsPool!=null){
			foreach(string s in pdTipsPool){
				tipsPoolStr=tipsPoolStr+s+",";
			}			
			tipsPoolStr=tipsPoolStr.TrimEnd(',');
		}
		string skinStr=string.Empty;
		// With no saved locks, skin 0 is unlocked and skins 1 to 3 are locked; a fresh record with
		// empty data and an empty tips pool serializes as "4^0^1^^^1^0^0,1,1,1".
		if(skinlock==null){
			skinlock=new List<int>();
			for(int i=0;i<4;i++){
				if(i==0){
					skinlock.Add(0);
				}else{
					skinlock.Add(1);
				}
			}
		}
		foreach(int i in skinlock){
			skinStr=skinStr+i.ToString()+",";
		}	
		skinStr=skinStr.TrimEnd(',');
		return tips.ToString()+"^"+level.ToString()+"^"+AD.ToString()+"^"+
			autoStr+"^"+tipsPoolStr+"^"+firstHint.ToString()+"^"+skinID.ToString()+"^"+skinStr;
		
	}	
	public void initialize(string str){
		string[] strArray=str.Split('^');
		tips=int.Parse(strArray[0]);
		level=int.Parse(strArray[1]);
		AD=int.Parse(strArray[2]);
		data=strArray[3];
		pdTipsPool=new List<string>();
		string tipsPoolStr=strArray[4];
		// An empty pool field splits into one empty entry, so the list holds one blank tip after
		// loading.
		string[] tmpTipsPoolStr=tipsPoolStr.Split(',');
		for(int j=0;j<tmpTipsPoolStr.Length;j++){
			pdTipsPool.Add(tmpTipsPoolStr[j]);
		}
		firstHint=int.Parse(strArray[5]);
		skinID=int.Parse(strArray[6]);
		string skinStr=strArray[7];
		string[] tmpskinStr=skinStr.Split(',');
		skinlock=new List<int>();
		// Exactly four lock values are parsed, so fewer than four throws.
		for(int j=0;j<4;j++){
			skinlock.Add(int.Parse(tmpskinStr[j]));
		}
		
	}

	public string serializeFileData(){
		return lanType.ToString()+","+mute.ToString();
	}	
	public void initializeWithFileData(string str){
		string[] strArray=str.Split(',');
		lanType=int.Parse(strArray[0]);
		// When the line holds only one value, mute keeps its current value.
		if(strArray.Length>1){
			mute=int.Parse(strArray[1]);
		}

		GameObject.Find("Script").GetComponent<GameUI>().UpdateMusicUI();

	}
}
