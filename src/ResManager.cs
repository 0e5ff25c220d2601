/*
 * Loads the JSON tables from Resources/Jsons into static arrays, builds a byte-indexed lookup from
 * object code to object type, and reads the save file from Application.persistentDataPath or
 * creates and writes a new one. ReadData must run before the getters, since they search the arrays
 * it fills. Getters look rows up by code with Array.Find and return null when no row matches,
 * except GetShopInfo, which indexes directly. WriteSaveData serializes the whole userData to the
 * one save file.
 */
using UnityEngine;
using System;
using System.IO;
using JsonFx.Json;

/// <summary>
/// 게임 데이터 테이블(Resources/Jsons)과 세이브 파일을 관리하는 클래스
/// </summary>
public static class ResManager
{
	public enum ObjectType
	{
		Null,
		Block,
		Gold,
		Potion,
		BuffBox,
		Trap,
		FeverLetter
	}

	// BuffInfo.BuffCode of each buff
	public enum BuffType
	{
		Shockwave = 0,
		SuperDive = 1,
		SuperPower = 2,
		Magnet = 3
	}

	// SaveDataForm.DidAchievement[ACName]
	public enum ACName
	{
		LEVEL2,
		LEVEL25,
		LEVEL50,
		BUYCHARACTER,
		CONTINUEPLAY,
		GOLD100,
		GOLD500,
		GOLD1000,
		AVOIDALL,
		FEVERGOLD180,
		FEVER5,
		RANDOMBOX5,
		BELOW100,
		ONEWAY150,
		NOITEM9000,
		BOOSTER4,
		FEVER_LETTERS
	}

	public const int MAXLEVEL = 50;
	public const int LOGINREWARDGOLD = 100;
	public const int LOGINREWARDCASH = 1;

	private const string SAVEFILENAME = "SaveData.json";
	private const byte FEVERLETTER_FIRST = 100;
	private const byte FEVERLETTER_LAST = 105;

	public static bool bReadData = false;
	public static SaveDataForm userData;

	public static int numberOfChar;
	public static int numberOfBooster;

	public static IcicleInfo[] IcicleInfos;

	private static CharInfo[] CharInfos;
	private static ShopInfo[] ShopInfos;
	private static BoosterInfo[] BoosterInfos;
	private static LevelGoldInfo[] LevelGoldInfos;
	private static BlockInfo[] BlockInfos;
	private static PotionInfo[] PotionInfos;
	private static GoldInfo[] GoldInfos;
	private static BuffBoxInfo[] BuffBoxInfos;
	private static BuffInfo[] BuffInfos;
	private static TrapInfo[] TrapInfos;

	// ObjectCode -> 오브젝트 타입
	private static ObjectType[] m_aObjectType = new ObjectType[256];

	/// <summary>
	/// Reads every table and the save file; a player with no save file gets a new one.
	/// </summary>
	public static void ReadData()
	{
		CharInfos		= ReadTable<CharInfo[]>("CharInfo");
		ShopInfos		= ReadTable<ShopInfo[]>("ShopInfo");
		BoosterInfos	= ReadTable<BoosterInfo[]>("BoosterInfo");
		LevelGoldInfos	= ReadTable<LevelGoldInfo[]>("LevelGoldInfo");
		BlockInfos		= ReadTable<BlockInfo[]>("BlockInfo");
		PotionInfos		= ReadTable<PotionInfo[]>("PotionInfo");
		GoldInfos		= ReadTable<GoldInfo[]>("GoldInfo");
		BuffBoxInfos	= ReadTable<BuffBoxInfo[]>("BuffBoxInfo");
		BuffInfos		= ReadTable<BuffInfo[]>("BuffInfo");
		TrapInfos		= ReadTable<TrapInfo[]>("TrapInfo");
		IcicleInfos		= ReadTable<IcicleInfo[]>("IcicleInfo");

		// These counts size the arrays of a new save.
		numberOfChar	= CharInfos.Length;
		numberOfBooster	= BoosterInfos.Length;

		SetObjectType(BlockInfos, ObjectType.Block);
		SetObjectType(GoldInfos, ObjectType.Gold);
		SetObjectType(PotionInfos, ObjectType.Potion);
		SetObjectType(BuffBoxInfos, ObjectType.BuffBox);
		SetObjectType(TrapInfos, ObjectType.Trap);
		// Codes 100 to 105 inclusive (six codes) are set after the tables, so they override any
		// table row with the same code.
		for (int i = FEVERLETTER_FIRST; i <= FEVERLETTER_LAST; i++)
			m_aObjectType[i] = ObjectType.FeverLetter;

		string strPath = Path.Combine(Application.persistentDataPath, SAVEFILENAME);
		if (File.Exists(strPath))
		{
			// An existing save is used as read; its arrays keep whatever sizes were saved.
			userData = JsonReader.Deserialize<SaveDataForm>(File.ReadAllText(strPath));
		}
		else
		{
			userData = NewSaveData();
			// A new save is written at once, so the file exists from the first start.
			WriteSaveData();
		}

		// Set only after the tables and the save are both loaded.
		bReadData = true;
	}

	private static T ReadTable<T>(string strTableName)
	{
		TextAsset asset = Resources.Load("Jsons/" + strTableName) as TextAsset;
		// The table name maps to "Jsons/NAME" under Resources, loaded as a TextAsset.
		return JsonReader.Deserialize<T>(asset.text);
	}

	private static T FindByCode<T>(T[] aInfos, byte byObjectCode) where T : ObjectInfo
	{
		// Returns the first row with the code, or null if none has it.
		return Array.Find(aInfos, info => info.ObjectCode == byObjectCode);
	}

	private static void SetObjectType(ObjectInfo[] aInfos, ObjectType eType)
	{
		foreach (ObjectInfo info in aInfos)
			m_aObjectType[info.ObjectCode] = eType;
	}

	private static SaveDataForm NewSaveData()
	{
		SaveDataForm data = new SaveDataForm();
		data.UserLevel = 1;
		data.IsFirstLogin = true;
		data.IsFirstGame = true;
		data.PlayBGMSound = true;
		data.PlayEffectSound = true;
		data.LeftControl = true;
		data.RightControl = true;
		data.UsingCharId = 0;
		data.NumberOfChar = numberOfChar;
		data.NumberOfBooster = numberOfBooster;
		// Ten costume slots per character; for example, 3 characters give 30 entries.
		data.OwnCostume = new bool[numberOfChar * 10];
		data.BoosterVal = new bool[numberOfBooster];
		data.UsingCosIds = new int[numberOfChar];
		// One flag per ACName value, 17 in all, indexed by the enum's int.
		data.DidAchievement = new bool[Enum.GetValues(typeof(ACName)).Length];
		data.ScoresInfos = new ScoreInfo[0];
		// Costume 0 of character 0 is owned from the start.
		data.SetOwnCostume(0, 0, true);
		return data;
	}

	public static void WriteSaveData()
	{
		// Makes sure the folder exists before writing; an existing folder is left as is.
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(Path.Combine(Application.persistentDataPath, SAVEFILENAME), JsonWriter.Serialize(userData));
	}

	public static void ResetBoosterVal()
	{
		for (int i = 0; i < userData.BoosterVal.Length; i++)
			userData.BoosterVal[i] = false;
	}

	public static string Int2String(int nValue)
	{
		return Util.Comma3(nValue);
	}

	public static CharInfo GetCharInfo(int nCharCode)
	{
		return Array.Find(CharInfos, info => info.CharCode == nCharCode);
	}

	public static ShopInfo GetShopInfo(int nShopInfosIdx)
	{
		// Looks up by array position, not by a code field.
		return ShopInfos[nShopInfosIdx];
	}

	public static BoosterInfo GetBoosterInfo(int nBoosterCode)
	{
		return Array.Find(BoosterInfos, info => info.BoosterCode == nBoosterCode);
	}

	public static int GetNextLevelNeedGold(int nLevel)
	{
		// Requires a row for nLevel, since the field is read from the found row.
		return Array.Find(LevelGoldInfos, info => info.Level == nLevel).NextLevelNeedGold;
	}

	public static ObjectType GetObjectType(byte byObjectCode)
	{
		return m_aObjectType[byObjectCode];
	}

	public static BlockInfo GetBlockInfo(byte byObjectCode)
	{
		return FindByCode(BlockInfos, byObjectCode);
	}

	public static PotionInfo GetPotionInfo(byte byObjectCode)
	{
		return FindByCode(PotionInfos, byObjectCode);
	}

	public static GoldInfo GetGoldInfo(byte byObjectCode)
	{
		return FindByCode(GoldInfos, byObjectCode);
	}

	public static BuffBoxInfo GetBuffBoxInfo(byte byObjectCode)
	{
		return FindByCode(BuffBoxInfos, byObjectCode);
	}

	public static TrapInfo GetTrapInfo(byte byObjectCode)
	{
		return FindByCode(TrapInfos, byObjectCode);
	}

	public static BuffInfo GetBuffInfo(byte byBuffCode)
	{
		return Array.Find(BuffInfos, info => info.BuffCode == byBuffCode);
	}

	public static BuffType GetBuffType(byte byBuffCode)
	{
		// The code is looked up and its own BuffCode is cast, so an unknown code reaches a null
		// row.
		return (BuffType)GetBuffInfo(byBuffCode).BuffCode;
	}
}
