/*
 * Keeps four save sets in one singleton: eventScene, worldDatas, customerData and saveData. Each
 * set is flattened by its encoding method into one string of values each followed by '_' and
 * written through BaseSave; its decoding method splits on '_' and reads the pieces by position, so
 * encoder and decoder must keep the same fields in the same order. Event, world and custom sets
 * use a key per slot, saveData a single key. InitDataSave loads JSON defaults from Resources and,
 * on a first run, copies BinaryFormatter files from persistentDataPath into the new keys, then
 * writes a "_N" marker.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;
using System;

public class UserData : Singleton<UserData>
{
	public bool fullMode;
	/// <summary>
	/// The encoders loop over exactly 8 worlds and 39 events; the JSON loads replace these arrays,
	/// so the default files must supply at least that many entries.
	/// </summary>
	public WorldData[] worldDatas = new WorldData[8];
	public CustomerData customerData = new CustomerData();
	public EventScene[] eventScene = new EventScene[39];
	public SaveData saveData = new SaveData();
	/// <summary>
	/// These are set to 1 and written to the "_N" marker keys; only etcDataType is read back, and
	/// only a value of 1 lets EtcInitSave decode the stored EtcData.
	/// </summary>
	int eventDataType;
	int etcDataType;
	int worldDataType;
	int customDataType;

	/// <summary>
	/// Each step first loads its JSON defaults, so afterwards world, custom and event data are the
	/// defaults, or on a first run the copy made for slot 2, while saveData holds the stored
	/// EtcData when its marker is 1 and the key exists.
	/// </summary>
	public void InitDataSave()
	{
		WorldInitSave();
		CustomInitSave();
		EtcInitSave();
		EventInitSave();
	}
	
	//이벤트 데이터 저장
	public void SaveEvent(int slotNum)
	{
		// Slot numbers select separate keys, such as EventData_0 to EventData_2 created by
		// EventInitSave; the ETC set has one key shared by all slots.
		BaseSave.SaveBinary(("EventData_" + slotNum), SetEventDataStringEncoding());
	}
	//이벤트 데이터 로드
	public void LoadEvent(int slotNum)
	{
		// An empty loaded string makes the decoder return at once, keeping whatever eventScene
		// already held.
		SetEventDataStringDecoding(BaseSave.LoadBinary<string>("EventData_" + slotNum));
	}

	//ETC 저장
	public void SaveEtc()
	{
		BaseSave.SaveBinary(("EtcData"), SetETCDataStringEncoding());
	}
	//ETC 로드
	public void LoadEtc()
	{
		SetETCDataStringDecoding(BaseSave.LoadBinary<string>("EtcData"));
	}

	public void SaveWorld(int slotNum)
	{
		BaseSave.SaveBinary(("WorldInfo_" + slotNum), SetWorldDataStringEncoding());
	}
	public void LoadWorld(int slotNum)
	{
		SetWorldDataStringDecoding(BaseSave.LoadBinary<string>("WorldInfo_" + slotNum));
	}

	//커스텀 저장
	public void SaveCustom(int slotNum)
	{
		BaseSave.SaveBinary(("CustomInfo_" + slotNum), SetCustomDataStringEncoding());
	}
	//커스텀 로드
	public void LoadCustom(int slotNum)
	{
		SetCustomDataStringDecoding(BaseSave.LoadBinary<string>("CustomInfo_" + slotNum));
	}
	//셋팅 초기화
	public void ResetData(int slotNum)
	{
		//이벤트셋팅
		TextAsset dataText = Resources.Load("Data/Event") as TextAsset;
		// Event, world and custom data are rebuilt from the JSON defaults and written for this
		// slot, while EtcData is written from the current saveData, so those settings survive a
		// reset.
		eventScene = JsonHelper.FromJson<EventScene>(dataText.ToString());
		//월드  셋팅
		dataText = Resources.Load("Data/WorldData") as TextAsset;
		worldDatas = JsonHelper.FromJson<WorldData>(dataText.ToString());
		//커스텀 셋팅
		dataText = Resources.Load("Data/CustomerData") as TextAsset;
		customerData = JsonUtility.FromJson<CustomerData>(dataText.ToString());
		//이벤트 저장
		BaseSave.SaveBinary(("EventData_" + slotNum), SetEventDataStringEncoding());
		//Etc 저장
		BaseSave.SaveBinary(("EtcData"), SetETCDataStringEncoding());
		//월드 인포 저장
		BaseSave.SaveBinary(("WorldInfo_" + slotNum), SetWorldDataStringEncoding());
		//커스텀 저장
		BaseSave.SaveBinary(("CustomInfo_" + slotNum), SetCustomDataStringEncoding());
	}

	//처음 이벤트 저장
	void EventInitSave()
	{
		TextAsset dataText = Resources.Load("Data/Event") as TextAsset;
		eventScene = JsonHelper.FromJson<EventScene>(dataText.ToString());
		// An existing marker means the copy below already ran; the data then stays at the JSON
		// defaults until a Load method is called.
		if(BaseSave.FileExist("EventData_N"))
		{
		}
		else
		{
			// Fills slots 0, 1 and 2 in turn, taking Event0 to Event2 from persistentDataPath when
			// present and the defaults otherwise, so eventScene ends holding slot 2's data.
			for(int i =0 ; i<3;i++)
			{
				//6_6버전 데이터
				if(File.Exists(Application.persistentDataPath + "/Event"+i))
			 	{
					 BinaryFormatter binaryFormatter = new BinaryFormatter();
					 FileStream cfile = File.Open(Application.persistentDataPath + "/Event"+i, FileMode.Open);
					 // The file must contain a serialized EventScene array, or the cast throws.
					 eventScene = (EventScene[])binaryFormatter.Deserialize(cfile);
					 cfile.Close();
				}
				else
					eventScene = JsonHelper.FromJson<EventScene>(dataText.ToString());
				BaseSave.SaveBinary(("EventData_" + i), SetEventDataStringEncoding());
			}
			eventDataType = 1;
			// The marker is written only after all three slots, so a run that stops early repeats
			// the copy next time.
			BaseSave.SaveBinary(("EventData_N"), eventDataType);
		}
	}
	//처음 ETC 저장
	void EtcInitSave()
	{
		TextAsset dataText = Resources.Load("Data/SaveData") as TextAsset;
		saveData = JsonUtility.FromJson<SaveData>(dataText.ToString());
		// Unlike the other init methods, this one reads the marker's value and, when it is 1 and
		// EtcData exists, decodes the stored settings over the defaults.
		if(BaseSave.FileExist("EtcData_N"))
		{
			etcDataType = BaseSave.LoadBinary<int>("EtcData_N");
			if(etcDataType == 1)
			{
				if(BaseSave.FileExist("EtcData"))
				{
					SetETCDataStringDecoding(BaseSave.LoadBinary<string>("EtcData"));
				}
			}
		}
		else
		{
			//6_6버전 데이터
			if(File.Exists(Application.persistentDataPath + "/SaveData"))
			 {
				 BinaryFormatter binaryFormatter = new BinaryFormatter();
				 FileStream cfile = File.Open(Application.persistentDataPath + "/SaveData", FileMode.Open);
				 saveData = (SaveData)binaryFormatter.Deserialize(cfile);
				 cfile.Close();
			}
			// EtcData is written whether or not a SaveData file was found, so a first run stores
			// the defaults.
			BaseSave.SaveBinary(("EtcData"), SetETCDataStringEncoding());
			etcDataType = 1;
			BaseSave.SaveBinary(("EtcData_N"), etcDataType);
		}
	}
	//처음 월드 셋팅
	void WorldInitSave()
	{
		TextAsset dataText = Resources.Load("Data/WorldData") as TextAsset;
		worldDatas = JsonHelper.FromJson<WorldData>(dataText.ToString());

		if(BaseSave.FileExist("WorldInfo_N"))
		{
		}
		else
		{
			for(int i =0 ; i<3;i++)
			{
				//6_6버전 데이터
				if(File.Exists(Application.persistentDataPath + "/WorldData"+i))
			 	{
					 BinaryFormatter binaryFormatter = new BinaryFormatter();
					 FileStream cfile = File.Open(Application.persistentDataPath + "/WorldData"+i, FileMode.Open);
					 worldDatas = (WorldData[])binaryFormatter.Deserialize(cfile);
					 cfile.Close();
				}
				else
					worldDatas = JsonHelper.FromJson<WorldData>(dataText.ToString());
				BaseSave.SaveBinary(("WorldInfo_" + i), SetWorldDataStringEncoding());
			}
			worldDataType = 1;
			BaseSave.SaveBinary(("WorldInfo_N"), worldDataType);
		}
	}
	//처음 커스텀 저장
	void CustomInitSave()
	{
		TextAsset dataText = Resources.Load("Data/CustomerData") as TextAsset;
		customerData = JsonUtility.FromJson<CustomerData>(dataText.ToString());
		if(BaseSave.FileExist("CustomInfo_N"))
		{
		}
		else
		{
			for(int i =0 ; i<3;i++)
			{
				//6_6버전 데이터
				if(File.Exists(Application.persistentDataPath + "/CustomerData"+i))
			 	{
					 BinaryFormatter binaryFormatter = new BinaryFormatter();
					 FileStream cfile = File.Open(Application.persistentDataPath + "/CustomerData"+i, FileMode.Open);
					 customerData = (CustomerData)binaryFormatter.Deserialize(cfile);
					 cfile.Close();
				}
				else
					customerData = JsonUtility.FromJson<CustomerData>(dataText.ToString());
				BaseSave.SaveBinary(("CustomInfo_" + i), SetCustomDataStringEncoding());
			}
			customDataType = 1;
			BaseSave.SaveBinary(("CustomInfo_N"), customDataType);
		}
	}
	//이벤트 인코딩
	string SetEventDataStringEncoding()
	{
		// Writes the 39 event_Scene flags as "True" or "False", each followed by '_', so splitting
		// gives 40 pieces with an empty last one.
		string str = "";
		for (int i = 0; i < 39; ++i)
		{
			str += eventScene[i].event_Scene + "_";
		}
		return str;
	}
	//ETC 인코딩 스트링으로
	string SetETCDataStringEncoding()
	{
		// Layout: three loadDay strings, three loadProgress values, language, BGM volume, effect
		// volume and currentUI, ten values in all; string fields must not contain '_', or every
		// later piece shifts.
		string str = "";
		for (int i = 0; i < 3; ++i)
		{
			str += saveData.loadDay[i] + "_";
		}
		for(int i = 0; i < 3; ++i)
		{
			str += saveData.loadProgress[i] + "_";
		}
		str += saveData.currentLanguage + "_";
		// Float concatenation uses the current culture, so 0.5 may be written as "0,5"; the
		// decoder turns commas back into dots.
		str += saveData.v_BGM + "_";
		str += saveData.v_Effect + "_";
		str += saveData.currentUI + "_";
		return str;
	}
	//월드 인코딩 스트링으로
	string SetWorldDataStringEncoding()
	{
		// Each world writes 32 values: worldSize, 2 worldDis, 5 buildingProbability, four mission
		// fields, 8 monsterTypes, three counts, 6 attendLeaders and three enemyInfo values; 8
		// worlds give 256 values plus the empty piece after the last '_'.
		string str = "";
		for (int i = 0; i < 8; ++i)
		{
			str += worldDatas[i].worldSize + "_";
			for(int j = 0 ; j < 2; ++j )
			{
				str += worldDatas[i].worldDis[j] + "_";
			}
			for(int j = 0 ; j < 5; ++j )
			{
				str += worldDatas[i].buildingProbability[j] + "_";
			}
			str += worldDatas[i].worldNumber + "_";
			str += worldDatas[i].cityHp + "_";
			str += worldDatas[i].missionNumber + "_";
			str += worldDatas[i].misstionCircumstances + "_";
			for(int j =0; j < 8; ++j)
			{
				str += worldDatas[i].monsterTypes[j] + "_";
			}
			str += worldDatas[i].targetCount + "_";
			str += worldDatas[i].destroyValue + "_";
			str += worldDatas[i].randWolrdPosition + "_";
			for(int j=0; j<6;++j)
			{
				str += worldDatas[i].attendLeaders[j] + "_";
			}
			str += worldDatas[i].enemyInfo.enemyLevel + "_";
			str += worldDatas[i].enemyInfo.enemyCount + "_";
			str += worldDatas[i].enemyInfo.enemyScale + "_";
		}
		return str;
	}
	string SetCustomDataStringEncoding()
	{
		string str = "";
		//1
		str += customerData.missionCount + "_";
		//2
		str += customerData.failCount + "_";
		//3
		str += customerData.dayCount + "_";
		//4
		str += customerData.gold + "_";
		// Six cmData records of six values each follow the four counters, taking pieces 4 to 39.
		for (int i = 0; i < 6; ++i)
		{
			//5
			str += customerData.cmData[i].cmCount + "_";
			//6
			str += customerData.cmData[i].cmLevel + "_";
			//7
			str += customerData.cmData[i].possessCount + "_";
			//8
			str += customerData.cmData[i].use + "_";
			//9
			str += customerData.cmData[i].currentHp + "_";
			//10
			str += customerData.cmData[i].die + "_";
		}
		// Variable-length lists are prefixed with their count so the decoder knows how many pieces
		// to read; with k mercenaries and empty unlock lists the string holds 88 + 6k values.
		int lentgh = customerData.msData.Count;
		//11
		str += lentgh + "_";
		for (int i = 0; i < lentgh; ++i)
		{
			str += customerData.msData[i].msCount + "_";
			str += customerData.msData[i].msLevel + "_";
			str += customerData.msData[i].use + "_";
			str += customerData.msData[i].die + "_";
			str += customerData.msData[i].currentHp + "_";
			str += customerData.msData[i].nameNumber + "_";
		}
		str += customerData.needM + "_";
		str += customerData.needC + "_";
		for (int i = 0; i < 2; ++i)
		{
			str += customerData.missionCoolTime[i] + "_";
		}
		// Exactly ten shop entries are written, four values each.
		for (int i = 0; i < 10; i++)
		{
			str += customerData.shopData[i].level + "_";
			str += customerData.shopData[i].type + "_";
			str += customerData.shopData[i].soldOut + "_";
			str += customerData.shopData[i].nameNumber + "_";
		}
		//renwal
		str += customerData.renewal + "_";

		//unlockBoss
		lentgh = customerData.unlockBoss.Count;
		str += lentgh + "_";
		for (int i = 0; i < lentgh; ++i)
		{
			str += customerData.unlockBoss[i] + "_";
		}
		//unlockEnemy
		lentgh = customerData.unlockEnemy.Count;
		str += lentgh + "_";
		for (int i = 0; i < lentgh; ++i)
		{
			str += customerData.unlockEnemy[i] + "_";
		}
		return str;
	}

	//이벤트 디코딩
	void SetEventDataStringDecoding(string dataStr)
	{
		// Empty input leaves the current data untouched; a malformed piece makes Boolean.Parse or
		// int.Parse throw, possibly after some fields were already replaced.
		if (dataStr.Length == 0)
		{
			return;
		}
		char[] split = { '_' };
		string[] saveDataStr = dataStr.Split(split);
		int n = 0;
		//이밴트 데이터 배열 39개 크기 최대치
		eventScene = new EventScene[39];
		for (int i = 0; i < 39; i++)
		{
			eventScene[i] = new EventScene();
			eventScene[i].event_Scene = Boolean.Parse(saveDataStr[n++]);
		}
		if (saveDataStr[39] != "")
		{
			Debug.Log("GoodsData Load SuccesFully");
		}
	}
	//ETC
	void SetETCDataStringDecoding(string dataStr)
	{
		if (dataStr.Length == 0)
		{
			return;
		}
		char[] split = { '_' };
		string[] saveDataStr = dataStr.Split(split);
		int n = 0;
		for (int i = 0; i < 3; ++i)
		{
			saveData.loadDay[i] = saveDataStr[n++];
		}
		for(int i = 0; i<3; ++i)
		{
			saveData.loadProgress[i] = int.Parse(saveDataStr[n++]);
		}
		saveData.currentLanguage = saveDataStr[n++];
		// Commas are replaced before the invariant-culture parse, so "0,5" and "0.5" both read as
		// 0.5.
		saveDataStr[n] = saveDataStr[n].Replace(",",".");
		saveData.v_BGM = float.Parse(saveDataStr[n++], System.Globalization.CultureInfo.InvariantCulture);
		saveDataStr[n] = saveDataStr[n].Replace(",",".");
		saveData.v_Effect = float.Parse(saveDataStr[n++], System.Globalization.CultureInfo.InvariantCulture);
		saveData.currentUI = int.Parse(saveDataStr[n++], System.Globalization.CultureInfo.InvariantCulture);
		if (saveDataStr[n] != "")
		{
			Debug.Log("GoodsData Load SuccesFully");
		}
	}
	//월드 디코딩
	void SetWorldDataStringDecoding(string dataStr)
	{
		if (dataStr.Length == 0)
		{
			return;
		}
		char[] split = { '_' };
		string[] saveDataStr = dataStr.Split(split);
		int n = 0;
		for (int i = 0; i < 8; i++)
		{
			// Only elements of worldDis, buildingProbability, monsterTypes, attendLeaders and
			// enemyInfo are assigned, so each new WorldData must already carry them.
			worldDatas[i] = new WorldData();
			// Positions are absolute: field k of world i sits at piece i * 32 + k, so world 2's
			// cityHp is piece 73; n stays 0 here.
			worldDatas[i].worldSize = int.Parse(saveDataStr[n + 0 + i * 32], System.Globalization.CultureInfo.InvariantCulture);
			for(int j = 0 ; j < 2; ++j )
			{
				worldDatas[i].worldDis[j] = int.Parse(saveDataStr[n + 1 + j + i * 32], System.Globalization.CultureInfo.InvariantCulture);
			}
			for(int j = 0 ; j < 5; ++j )
			{
				worldDatas[i].buildingProbability[j] = int.Parse(saveDataStr[n + 3 + j + i * 32], System.Globalization.CultureInfo.InvariantCulture);
			}
			worldDatas[i].worldNumber = int.Parse(saveDataStr[n + 8 + i * 32], System.Globalization.CultureInfo.InvariantCulture);
			worldDatas[i].cityHp = int.Parse(saveDataStr[n + 9 + i * 32], System.Globalization.CultureInfo.InvariantCulture);
			worldDatas[i].missionNumber = int.Parse(saveDataStr[n + 10 + i * 32], System.Globalization.CultureInfo.InvariantCulture);
			worldDatas[i].misstionCircumstances = int.Parse(saveDataStr[n + 11 + i * 32], System.Globalization.CultureInfo.InvariantCulture);
			for(int j =0; j < 8; ++j)
			{
				worldDatas[i].monsterTypes[j] = int.Parse(saveDataStr[n + 12 + j + i * 32], System.Globalization.CultureInfo.InvariantCulture);
			}
			worldDatas[i].targetCount = int.Parse(saveDataStr[n + 20 + i * 32], System.Globalization.CultureInfo.InvariantCulture);
			worldDatas[i].destroyValue = int.Parse(saveDataStr[n + 21 + i * 32], System.Globalization.CultureInfo.InvariantCulture);
			worldDatas[i].randWolrdPosition = int.Parse(saveDataStr[n + 22 + i * 32], System.Globalization.CultureInfo.InvariantCulture);
			for(int j=0; j<6;++j)
			{
				worldDatas[i].attendLeaders[j] = int.Parse(saveDataStr[n + 23 + j + i * 32], System.Globalization.CultureInfo.InvariantCulture);
			}
			worldDatas[i].enemyInfo.enemyLevel = int.Parse(saveDataStr[n + 29 + i * 32], System.Globalization.CultureInfo.InvariantCulture);
			worldDatas[i].enemyInfo.enemyCount = int.Parse(saveDataStr[n + 30 + i * 32], System.Globalization.CultureInfo.InvariantCulture);
			worldDatas[i].enemyInfo.enemyScale = int.Parse(saveDataStr[n + 31 + i * 32], System.Globalization.CultureInfo.InvariantCulture);
		}
		if (saveDataStr[256] != "")
		{
			Debug.Log("GoodsData Load SuccesFully");
		}
	}

	void SetCustomDataStringDecoding(string dataStr)
	{
		if (dataStr.Length == 0)
		{
			return;
		}
		char[] split = { '_' };
		string[] saveDataStr = dataStr.Split(split);
		int n = 0;
		//1
		customerData.missionCount = int.Parse(saveDataStr[n++], System.Globalization.CultureInfo.InvariantCulture);
		//2
		customerData.failCount = int.Parse(saveDataStr[n++], System.Globalization.CultureInfo.InvariantCulture);
		//3
		customerData.dayCount = int.Parse(saveDataStr[n++], System.Globalization.CultureInfo.InvariantCulture);
		//4
		customerData.gold = int.Parse(saveDataStr[n++], System.Globalization.CultureInfo.InvariantCulture);
		for (int i = 0; i < 6; i++)
		{
			// cmData entries are replaced in place, so cmData must already have at least six
			// slots.
			customerData.cmData[i] = new CommaderData();
			//5
			customerData.cmData[i].cmCount = int.Parse(saveDataStr[n++], System.Globalization.CultureInfo.InvariantCulture);
			//6
			customerData.cmData[i].cmLevel = int.Parse(saveDataStr[n++], System.Globalization.CultureInfo.InvariantCulture);
			//7
			customerData.cmData[i].possessCount = int.Parse(saveDataStr[n++], System.Globalization.CultureInfo.InvariantCulture);
			//8
			customerData.cmData[i].use = Boolean.Parse(saveDataStr[n++]);
			//9
			saveDataStr[n] = saveDataStr[n].Replace(",",".");
			customerData.cmData[i].currentHp = float.Parse(saveDataStr[n++], System.Globalization.CultureInfo.InvariantCulture);
			//10
			customerData.cmData[i].die = Boolean.Parse(saveDataStr[n++]);
		}
		//11
		int lentgh = int.Parse(saveDataStr[n++]);
		// The count read above decides how many six-value mercenary records follow; clearing first
		// keeps repeated loads from appending duplicates.
		customerData.msData.Clear();
		for (int i = 0; i < lentgh; i++)
		{
			MercenaryData data= new MercenaryData();
			data.msCount = int.Parse(saveDataStr[n++], System.Globalization.CultureInfo.InvariantCulture);
			data.msLevel = int.Parse(saveDataStr[n++], System.Globalization.CultureInfo.InvariantCulture);
			data.use = Boolean.Parse(saveDataStr[n++]);
			data.die = Boolean.Parse(saveDataStr[n++]);
			saveDataStr[n] = saveDataStr[n].Replace(",",".");
			data.currentHp = float.Parse(saveDataStr[n++], System.Globalization.CultureInfo.InvariantCulture);
			data.nameNumber = int.Parse(saveDataStr[n++], System.Globalization.CultureInfo.InvariantCulture);
			customerData.msData.Add(data);
		}

		customerData.needM = int.Parse(saveDataStr[n++], System.Globalization.CultureInfo.InvariantCulture);
		customerData.needC = int.Parse(saveDataStr[n++], System.Globalization.CultureInfo.InvariantCulture);
		for (int i = 0; i < 2; ++i)
		{
			customerData.missionCoolTime[i] = int.Parse(saveDataStr[n++], System.Globalization.CultureInfo.InvariantCulture);
		}
		for (int i = 0; i < 10; i++)
		{
			// shopData likewise needs ten existing slots, each replaced by a new ShopData.
			customerData.shopData[i] = new ShopData();
			customerData.shopData[i].level = int.Parse(saveDataStr[n++], System.Globalization.CultureInfo.InvariantCulture);
			customerData.shopData[i].type = int.Parse(saveDataStr[n++], System.Globalization.CultureInfo.InvariantCulture);
			customerData.shopData[i].soldOut = Boolean.Parse(saveDataStr[n++]);
			customerData.shopData[i].nameNumber = int.Parse(saveDataStr[n++], System.Globalization.CultureInfo.InvariantCulture);
		}
		//renwal
		customerData.renewal = Boolean.Parse(saveDataStr[n++]);

		//unlockBonss
		lentgh = int.Parse(saveDataStr[n++], System.Globalization.CultureInfo.InvariantCulture);
		// Both unlock lists are cleared and refilled from their own count prefixes, in the
		// encoder's order.
		customerData.unlockBoss.Clear();
		for (int i = 0; i < lentgh; i++)
		{
			customerData.unlockBoss.Add(int.Parse(saveDataStr[n++], System.Globalization.CultureInfo.InvariantCulture));
		}

		//unlockEnemy
		lentgh = int.Parse(saveDataStr[n++], System.Globalization.CultureInfo.InvariantCulture);
		customerData.unlockEnemy.Clear();
		for (int i = 0; i < lentgh; i++)
		{
			customerData.unlockEnemy.Add(int.Parse(saveDataStr[n++], System.Globalization.CultureInfo.InvariantCulture));
		}

		if (saveDataStr[n] != "")
		{
			Debug.Log("GoodsData Load SuccesFully");
		}
	}
}
