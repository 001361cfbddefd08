/*
 * Holds game-wide settings as static fields, so every script reads and writes the same values
 * without an instance. These cover version strings, server action codes, prices, player currency
 * and gameplay tuning numbers. Start resets health and armour when this component starts. Arg and
 * StringToArray parse comma-separated text: StringToArray asks Arg for field 0, 1, 2 and so on
 * until Arg returns an empty string.
 */
using UnityEngine;
using System.Collections;

public class parameters : MonoBehaviour {

 

	public static GameObject helper; 
	protected static string _hp; //строковое значение здоровья
	
	public static int hp; //здоровье
	protected static string _currentHp;
	public static float currentHp;
	
	//------------------------------
	
	protected static string _guard; //строковое значение брони
	public static int guard; //структура Броня
	protected static string _currentGuard;
	public static float currentGuard;
	
	
//---------------------------------------------------------------
protected static string _ammao; //структура Патроны
public static string ammo;





	
	
	
	
	
	
	
	
	
//---------------------------------------------------------------
public static string GAME_VERSION = "2.3";
/// <summary>
/// Prefix of every room name built by photon.CreateRoom and the version passed to
/// PhotonNetwork.ConnectUsingSettings. photon only joins rooms whose first name part equals it and
/// only lists rooms whose name contains it.
/// </summary>
public static string GAME_VERSION_PHOTON = "dfger";
public static bool GAME_TESTMODE = false;
public static string GAME_DISPLAYED_VERSION = "1.7";
public static string GAME_LANGUAGE = "ru";



public static string valid_path_piece = "C://";
public static string GAME_SERVER_URL = "http://game-server.example/server/server.php";

public static bool GAME_ENEMY = true;
public static bool TOURNAMENT = true;

public static string sapi_uid;
public static string api_uid;
public static string sapi_auth_key = "0";
public static string sapi_installed = "1";
public static string sapi_settings = "1";
public static int sid = 1;
public static string sapi_type = "tanki3d";
public static bool sapi_fullscreen = true;
public static ArrayList sapi_prices = new ArrayList {1,2,3,4,5};
public static ArrayList rashod_prices = new ArrayList {1,2,3,4};
public static ArrayList sapi_prices2 = new ArrayList {5,10,20,40,80,1,2,4,8,16};

public static ArrayList sapi_golds = new ArrayList {1000,5000,10000,25000,50000};
//-----------------Parameters------------------------------------
public static int MAXENEMY = 100; //--максимальное число геймов для получения бонуса (игровое дело)
public static int ENEMY = 1; //--номер доступного слота 1-3 при таймере 240, сервере 0 (игровое дело)
public static int EXP = 0; //--царь(1) или враг EXP=0(2)   (игровое дело)

public static string ACT_GET_PARAMETERS = "00";
public static string ACT_GET_PLAYER_INFO = "0";
public static string ACT_GET_USERS_SCORES = "1";
public static string ACT_GET_TOP_SCORES = "2";
public static string ACT_GET_TOURNAMENT_SCORES = "3";
public static string ACT_GET_PLAYER_QUESTS = "5";
public static string ACT_GET_PLAYER_RUNES = "6";
public static string ACT_GET_PLAYER_PARAMETERS = "7";
public static string ACT_GET_PLAYER_INVENTORY = "8";
public static string ACT_SAVE_GAME = "10";
public static string ACT_SET_MASK = "20";
public static string ACT_GET_ARTIFACTS = "30";
public static string ACT_BUY_ARTIFACT = "31";
public static string ACT_SELL_ARTIFACT = "32";
public static string ACT_USE_ARTIFACT = "33";
public static string ACT_NEW_DUEL = "40";
public static string ACT_GET_DUELS = "41";
public static string ACT_CANCEL_DUEL = "42";
public static string ACT_CONFIRM_DUEL = "43";
public static string ACT_WITHDRAW_MONEY = "50";
public static string ACT_GET_WEAPONS = "57";
public static string ACT_BUY_WEAPON = "58";
public static string ACT_GET_PLAYER_WEAPONS = "59";
public static string ACT_RELEASE_ENEMY = "60";
public static string ACT_GET_USERS_TOURNAMENT_SCORES = "61";
public static string ACT_GET_PLAYER_ENEMY = "62";
public static string ACT_ADD_BAKS = "63";
public static string ACT_VERIFY = "64";
public static string ACT_GET_PLAYER_INVENTORY_NEW = "66";
public static string ACT_BUY_RASHOD = "67";
public static string ACT_USE_RASHOD = "68";
public static string ACT_UPGRADE_WEAPONS = "69";


public static int PLAYER_GOLD = 965;
public static int PLAYER_PLATINUM = 965;
public static bool PLAYER_PREMIUM=false;
public static string PLAYER_NEWGIFTS=string.Empty;
public static int PLAYER_LOGINS=-1;
public static bool PLAYER_FIRSTGAME;
public static string PLAYER_NAME = "Admin";

public static ArrayList GAME_TOURNAMENT_PRIZES = new ArrayList {50,25,15,10,5};
public static string GAME_TOURNAMENT_DATE = string.Empty;
public static int GAME_RATE_GEMS = 100;
public static int GAME_RATE_CHEST = 5000;
public static int GAME_CHEST_CHANCE = 30;
public static int GAME_ITEM_CHANCE = 10;
public static int GAME_ITEM_FROZEN_CHANCE = 50;
public static int GAME_IDOL_MAXITEMS = 35;
public static int GAME_MAXPREMIUMITEMS = 5;
public static int GAME_MAXARTIFACTS = 10;
public static int[] GAME_WALLS = {50000, 100000, 150000, 200000, 250000};
public static int GAME_DUELS = 0;
public static float GAME_MAXGEMS_ATSTART = 6f;
public static int GAME_MINGEMS = 2;
public static int GAME_MAXRUNES = 100;
public static int GAME_IDOL_POTIONENERGY = 30;
public static int GAME_IDOL_MINENERGY = 100;
public static int GAME_BARREL_POWER = 2;
public static int GAME_FROZEN_SCORES = 25000;
public static int GAME_TIMER = 60;
public static int GAME_TIME_PERSCORE = 0;
public static int GAME_TIME_CLOCK = 15;
public static int[] GAME_DUEL_SELECTIONS = {0, 1, 3, 5, 10, 15};
public static int[] GAME_ITEMS_PRICES = {100, 200, 300, 400, 500};
public static int[] GAME_TOTEMS_RANGES = {100000, 150000, 200000, 250000, 300000};
public static int[] GAME_TOTEMS_BONUSES = {1, 2, 3, 4, 5};
public static int[] GAME_STAGES_PRIZES = {50, 100, 200, 300, 500};

	// Use this for initialization
	void Start () {
		// These fields are static, so this resets them for every reader each time a parameters
		// component starts.
		hp = 100; 	currentHp = 0; //для первого запуска (временно)
		guard = 0; 	currentGuard = 0;
	}
	
	/// <summary>
	/// Returns field number id, counting from 0, of a comma-separated string. It counts commas
	/// until the count equals id, then reads up to the next comma or the end. For "5,10,20", id 0
	/// gives "5". Id 1 finds the comma at index 1, moves to index 2 and returns "10". Id 3 is never
	/// reached and gives an empty string. An empty field between two commas, as field 1 of "5,,7",
	/// gives "0".
	/// </summary>
	public static string Arg(string text, int id)
	{		
		if (text == string.Empty) return string.Empty;
		
		string divider = ",";
		int count_div = 0;
		for (int i=0; i< text.Length; i++)
		{
			if (text.Substring(i,1) == divider) count_div++;
			if (count_div == id)
			{
				if (id!=0) 
				{
					// For id above 0, i sits on the comma just counted, so it steps past it. A
					// second comma right after means the field is empty.
					i++;
					if (text.Length > (i+1))
						if (text.Substring(i,1) == divider) 						
							return "0";
				}
				int j;
				for (j=(i+1); j<text.Length; j++)
				{
					if (text.Substring(j,1) == divider)
						break;
				}
				if (((i+(j-i))-1) < text.Length)		
					return text.Substring(i,(j-i));	
			}
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Collects fields in order until Arg yields an empty string, so "1,2,3" with integer true
	/// gives [1, 2, 3]. With integer true each field goes through int.Parse, which throws on text
	/// that is not a whole number.
	/// </summary>
	public static ArrayList StringToArray(string str, bool integer)
	{
		string part = string.Empty;
		int count=0;	
		ArrayList list = new ArrayList();
		
		part = Arg(str, count);
		while (part != null && part != string.Empty)
		{
			if (part != null && part != string.Empty)
			{
				if(integer)
				{
					list.Add(int.Parse(part));
				}
				else
				{
					list.Add(part);
				}
			}
				
			count++;	
			part = Arg(str, count);
		}
		
		return list;
	}	
}
