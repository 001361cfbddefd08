/*
 * Wraps each game-server action as a coroutine that builds a request with core.network.New, waits
 * on Get, decodes the reply with Data, and copies the values into the shared parameters class and
 * the ngui panels. Several coroutines are guarded by a private refresh flag: a second call made
 * while one is running returns at once, and the flag is cleared only at the end of the run. Buying
 * and upgrading then call GetPlayerInfo and GetPlayerInventoryList, so gold and owned tanks match
 * the server, and GetPlayerInventoryList in turn calls GetShopInventoryList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class network_actions : MonoBehaviour
{

	/// <summary>
	/// Each refresh flag blocks re-entry into its coroutine. refresh_buyweapon is shared by
	/// BuyWeapon and UpgradeWeapon, so a purchase and an upgrade cannot overlap.
	/// </summary>
	private bool refresh_users_scores = false;
	private bool refresh_inventory = false;
	private bool refresh_artifacts = false;
	private bool refresh_buyartifact  = false;

	private bool refresh_useartifact  = false;
	/// <summary>
	/// Holds the platform price list chosen by sid. It persists between calls and starts empty.
	/// </summary>
	private ArrayList price_arr = new ArrayList();
	
	private bool refresh_weapons = false;
	private bool refresh_buyweapon = false;
	private bool refresh_baks = false;
	private bool refresh_playerWeanons = false;
	/// <summary>
	/// Stays true until the first GetPlayerInfo finishes; shop, tournament and bonus data are read
	/// only on that first call.
	/// </summary>
	private bool firsttime_geplayerinfo =true;

	private IEnumerator ReleaseEnemy ()
	{
		WWW www = core.network.New (parameters.ACT_RELEASE_ENEMY, null);
		yield return StartCoroutine (core.network.Get (www));
	}

	public IEnumerator GetPlayerEnemy ()
	{
		WWW www = core.network.New (parameters.ACT_GET_PLAYER_ENEMY, null);
		yield return StartCoroutine (core.network.Get (www));
		object result = core.network.Data (www);
		
		// The reply must be a numeric string, or int.Parse throws.
		parameters.ENEMY = int.Parse((string)result);
	}

	public IEnumerator GetPlayerInfo (bool login)
	{
		// login is true only on the call from Load.
		WWW www = core.network.New(parameters.ACT_GET_PLAYER_INFO, new Hashtable (){{"login", login},{"sid", parameters.sid}});
		yield return StartCoroutine (core.network.Get (www));
		Hashtable data = (Hashtable)core.network.Data (www);
		ngui.Console("Data is Load");
		// Most fields arrive as strings and are parsed here, so a missing key or a non-string
		// value throws. logins is accepted either as an int or as a string.
		parameters.PLAYER_GOLD = int.Parse ((string)(data["gold"]));
		parameters.PLAYER_PLATINUM = int.Parse ((string)(data["platinum"]));
		parameters.sapi_uid=(string)(data["uid"]);
		parameters.ENEMY=int.Parse((string)(data["enemy"]));
		parameters.EXP = int.Parse((string)data["exp"]);
		if(data["logins"] is int)
			parameters.PLAYER_LOGINS=(int)(data["logins"]);
		else 
			parameters.PLAYER_LOGINS=int.Parse((string)(data["logins"]));

		if (firsttime_geplayerinfo) 
		{
			
			parameters.GAME_TOURNAMENT_PRIZES = (ArrayList)data["tournament_prizes"];
			
			parameters.GAME_TOURNAMENT_DATE=(string)data["tournament_date"];
			
			parameters.sapi_prices = (ArrayList)data["sapi_prices"];
			
			parameters.sapi_golds = (ArrayList)data["sapi_golds"];
			
			parameters.rashod_prices = (ArrayList)data["rashod_prices"];
			// rashod_prices runs in the order Hp, Guard, Expl, Speed, the same order
			// GetPlayerInventory uses and UseArtifact follows with ids 1 to 4.
			ngui.gui.buyRashodPanel.Hp=(string)parameters.rashod_prices[0];
			ngui.gui.buyRashodPanel.Guard=(string)parameters.rashod_prices[1];
			ngui.gui.buyRashodPanel.Expl=(string)parameters.rashod_prices[2];
			ngui.gui.buyRashodPanel.Speed=(string)parameters.rashod_prices[3];
			// A login count of zero marks the player's first game.
			if(parameters.PLAYER_LOGINS==0){
				parameters.PLAYER_FIRSTGAME=true;
				Debug.Log("FirstPlay");
			}
			
			
			// A dailyprize of "0" means no prize; any other value shows the bonus panel.
			if((string)data["dailyprize"]!="0"){
				Debug.Log("day: "+(string)data["day"]);
				Debug.Log("dailyprize: "+(string)data["dailyprize"]);
				ngui.gui.bonusPanel.Visible=true;
				// All six days start red, and day "0" to "5" turns one of them white; for example,
				// day "2" whitens ColorDay3. Any other value leaves all six red.
				ngui.gui.bonusPanel.ColorDay1=Color.red;
				ngui.gui.bonusPanel.ColorDay2=Color.red;
				ngui.gui.bonusPanel.ColorDay3=Color.red;
				ngui.gui.bonusPanel.ColorDay4=Color.red;
				ngui.gui.bonusPanel.ColorDay5=Color.red;
				ngui.gui.bonusPanel.ColorDay6=Color.red;
				if((string)data["day"]=="0") ngui.gui.bonusPanel.ColorDay1=Color.white;
				if((string)data["day"]=="1") ngui.gui.bonusPanel.ColorDay2=Color.white;
				if((string)data["day"]=="2") ngui.gui.bonusPanel.ColorDay3=Color.white;
				if((string)data["day"]=="3") ngui.gui.bonusPanel.ColorDay4=Color.white;
				if((string)data["day"]=="4") ngui.gui.bonusPanel.ColorDay5=Color.white;
				if((string)data["day"]=="5") ngui.gui.bonusPanel.ColorDay6=Color.white;


				// Splits on '.' and skips element 0, so the value needs at least five parts;
				// "x.1.0.2.0" gives 1, 0, 2, 0 to Rasxod1 to Rasxod4.
				string[] arr=((string)data["dailyprize"]).Split(".".ToCharArray()[0]);
				ngui.gui.bonusPanel.Rasxod1=arr[1];
				ngui.gui.bonusPanel.Rasxod2=arr[2];
				ngui.gui.bonusPanel.Rasxod3=arr[3];
				ngui.gui.bonusPanel.Rasxod4=arr[4];



			}
			// sid picks the currency label and the price key: 2 uses ANDR_PRICE, 3 VK_PRICE, 5
			// OK_PRICE and 6 MM_PRICE. Any other sid keeps the earlier price_arr.
			if (parameters.sid == 2)
			{
				ngui.gui.wGold.Currency = "$";
				price_arr = (ArrayList)data["ANDR_PRICE"];
			}
			if (parameters.sid == 3)
			{
				ngui.gui.wGold.Currency = "гол";
				price_arr = (ArrayList)data["VK_PRICE"];
			}
			if (parameters.sid == 5)
			{
				ngui.gui.wGold.Currency = "ok";
				price_arr = (ArrayList)data["OK_PRICE"];
			}
			if (parameters.sid == 6)
			{
				ngui.gui.wGold.Currency = "мк";
				price_arr = (ArrayList)data["MM_PRICE"];
			}
			// PRICE_COUNT and price_arr each need ten entries; index i pairs a gold amount with
			// its price.
			ngui.gui.wGold.Gold0 = (string)((ArrayList)data["PRICE_COUNT"])[0];
			ngui.gui.wGold.Gold1 = (string)((ArrayList)data["PRICE_COUNT"])[1];
			ngui.gui.wGold.Gold2 = (string)((ArrayList)data["PRICE_COUNT"])[2];
			ngui.gui.wGold.Gold3 = (string)((ArrayList)data["PRICE_COUNT"])[3];
			ngui.gui.wGold.Gold4 = (string)((ArrayList)data["PRICE_COUNT"])[4];
			ngui.gui.wGold.Gold5 = (string)((ArrayList)data["PRICE_COUNT"])[5];
			ngui.gui.wGold.Gold6 = (string)((ArrayList)data["PRICE_COUNT"])[6];
			ngui.gui.wGold.Gold7 = (string)((ArrayList)data["PRICE_COUNT"])[7];
			ngui.gui.wGold.Gold8 = (string)((ArrayList)data["PRICE_COUNT"])[8];
			ngui.gui.wGold.Gold9 = (string)((ArrayList)data["PRICE_COUNT"])[9];
			ngui.gui.wGold.Price0 = (string)price_arr[0];
			ngui.gui.wGold.Price1 = (string)price_arr[1];
			ngui.gui.wGold.Price2 = (string)price_arr[2];
			ngui.gui.wGold.Price3 = (string)price_arr[3];
			ngui.gui.wGold.Price4 = (string)price_arr[4];
			ngui.gui.wGold.Price5 = (string)price_arr[5];
			ngui.gui.wGold.Price6 = (string)price_arr[6];
			ngui.gui.wGold.Price7 = (string)price_arr[7];
			ngui.gui.wGold.Price8 = (string)price_arr[8];
			ngui.gui.wGold.Price9 = (string)price_arr[9];
			parameters.sapi_prices2=price_arr;

			ngui.Console("ReleaseEnemy");
			ngui.Console("GetProfiles");
		}
		// Cleared after every call, so the first-call data above is never read again.
		firsttime_geplayerinfo = false;
	}

	public IEnumerator GetPlayerInventoryList ()
	{	
		if (refresh_playerWeanons)
			yield break;
		refresh_playerWeanons = true;
		WWW www = core.network.New (parameters.ACT_GET_PLAYER_WEAPONS, null);
		yield return StartCoroutine (core.network.Get (www));
		// Sends no extra fields; the server identifies the player from the shared uid and
		// auth_key.
		Hashtable result = (Hashtable)core.network.Data (www);
		SelectTank st= GameObject.FindGameObjectWithTag("Profille").GetComponent<SelectTank>();
		if (result != null)
		{
			// "id" is an ArrayList when several tanks are owned and a single string when only one
			// is. The other keys are parallel lists read at the same index: ids ["0","3"] with hp
			// ["100","150"] sets tanks[3].hp to 150. Each parsed id must be a valid index into
			// st.tanks.
			if (result["id"] is ArrayList)
				for (int i=0; i<((ArrayList)result["id"]).Count; i++)
				{
					st.tanks[int.Parse ((string)((ArrayList)result["id"])[i])].bought = true;
					st.tanks[int.Parse ((string)((ArrayList)result["id"])[i])].reload = int.Parse ((string)((ArrayList)result["reload"])[i]);
					st.tanks[int.Parse ((string)((ArrayList)result["id"])[i])].max = int.Parse ((string)((ArrayList)result["max"])[i]);
					st.tanks[int.Parse ((string)((ArrayList)result["id"])[i])].min = int.Parse ((string)((ArrayList)result["min"])[i]);
					st.tanks[int.Parse ((string)((ArrayList)result["id"])[i])].guard = int.Parse ((string)((ArrayList)result["guard"])[i]);
					st.tanks[int.Parse ((string)((ArrayList)result["id"])[i])].speed = int.Parse ((string)((ArrayList)result["speed"])[i]);
					st.tanks[int.Parse ((string)((ArrayList)result["id"])[i])].hp = int.Parse ((string)((ArrayList)result["hp"])[i]);
				}
			else if (result["id"] is string)
			{
				st.tanks[int.Parse ((string)result["id"])].bought = true;
				st.tanks[int.Parse ((string)result["id"])].reload = int.Parse ((string)result["reload"]);
				st.tanks[int.Parse ((string)result["id"])].max = int.Parse ((string)result["max"]);
				st.tanks[int.Parse ((string)result["id"])].min = int.Parse ((string)result["min"]);
				st.tanks[int.Parse ((string)result["id"])].guard = int.Parse ((string)result["guard"]);
				st.tanks[int.Parse ((string)result["id"])].speed = int.Parse ((string)result["speed"]);
				st.tanks[int.Parse ((string)result["id"])].hp = int.Parse ((string)result["hp"]);
			}
		}
		// Runs even when the reply was null, so the selection view refreshes either way.
		GameObject.FindGameObjectWithTag("Profille").GetComponent<SelectTank>().TankSelected();
		core.ngui.LoadText (Localization.instance.Get ("GetShop"));
		// refresh_playerWeanons stays set until the shop list has loaded too, so a call made
		// during the shop fetch also returns at once.
		yield return StartCoroutine (GetShopInventoryList ());
		refresh_playerWeanons = false;
	}

	public IEnumerator GetShopInventoryList ()
	{
		if (refresh_weapons)
			yield break;
		refresh_weapons = true;
		WWW www = core.network.New(parameters.ACT_GET_WEAPONS, null);
		yield return StartCoroutine (core.network.Get (www));
		Hashtable result = (Hashtable)core.network.Data (www);
		if (result != null)
		{
			for (int i=0; i<((ArrayList)result["id"]).Count; i++)
			{
			}
		}
		refresh_weapons = false;
	}

	/// <summary>
	/// Lets non-coroutine callers start a purchase; it returns immediately.
	/// </summary>
	public void BuyWeapon1 (int inventory_id, int price, bool isPlatinum, int day) {
		StartCoroutine (BuyWeapon (inventory_id, price, isPlatinum,day));
	}
	
	public IEnumerator BuyWeapon (int inventory_id, int price, bool isPlatinum, int day)
	{
		if (refresh_buyweapon)
			yield break;
		refresh_buyweapon = true;
		Debug.Log("Buy weapon id:" + inventory_id);
		WWW www = core.network.New(parameters.ACT_BUY_WEAPON, new Hashtable(){{"receiver_uid", parameters.sapi_uid}, {"weapon_id", inventory_id}, {"price", price}, {"isPlatinum", isPlatinum},{"day", day}});
		yield return StartCoroutine(core.network.Get(www));
		object result = core.network.Data (www);
		
		// The reply must unserialize to a bool, or the cast throws. Either outcome refreshes
		// player info and owned tanks below.
		if((bool)result == true){
			ngui.Massage ("Поздравляем с покупкой!");
			Playtomic.Log.CustomMetric("id: "+inventory_id,"Shop",true);
			Playtomic.Log.ForceSend();
		}
		else {
			ngui.Massage("Не достаточно средств. Пополните их в левом верхнем углу.");
			Debug.Log("Result: " + result.ToString());
		}
		yield return StartCoroutine (GetPlayerInfo (false));
		yield return StartCoroutine (GetPlayerInventoryList ());
		refresh_buyweapon = false;
	}

	/// <summary>
	/// Same wrapper as BuyWeapon1, for upgrades.
	/// </summary>
	public void UpgradeWeapon1 (int inventory_id, int price, int upgrade,bool isPlatinum) {
		StartCoroutine (UpgradeWeapon (inventory_id, price, upgrade,isPlatinum));
	}
	
	public IEnumerator UpgradeWeapon (int inventory_id, int price, int upgrade,bool isPlatinum)
	{
		if (refresh_buyweapon)
			yield break;
		refresh_buyweapon = true;
		Debug.Log("Upgrade weapon id:" + inventory_id);
		WWW www = core.network.New(parameters.ACT_UPGRADE_WEAPONS, new Hashtable(){{"receiver_uid", parameters.sapi_uid}, {"weapon_id", inventory_id}, {"price", price}, {"isPlatinum",isPlatinum}, {"upgrade", upgrade}});
		yield return StartCoroutine(core.network.Get(www));
		// Prints the raw reply before it is decoded.
		print (www.text);
		object result = core.network.Data (www);
		
		if((bool)result == true){
			ngui.Massage ("Поздравляем с апгрейдом!");
		}
		else {
			ngui.Massage("Не достаточно средств. Пополните их в левом верхнем углу.");
			Debug.Log("Result: " + result.ToString());
		}
		yield return StartCoroutine (GetPlayerInfo (false));
		yield return StartCoroutine (GetPlayerInventoryList ());
		refresh_buyweapon = false;
	}


	public IEnumerator AddBaks(){
		if (refresh_baks){yield break;}
		refresh_baks = true;
		Debug.Log("AddBaks");
		// Sends only the player's uid; the server decides the amount.
		WWW www = core.network.New(parameters.ACT_ADD_BAKS, new Hashtable(){{"receiver_uid", parameters.sapi_uid}});
		yield return StartCoroutine(core.network.Get(www));
		object result = core.network.Data (www);
		
		// A non-zero int reply is the amount granted and is added to PLAYER_GOLD locally, without
		// refetching; zero is treated as failure.
		if((int)result != 0){
			Debug.Log("Баксы: "+(int)result);
			Playtomic.Log.CustomMetric("AddBaks","SpawnBaks",true);
			Playtomic.Log.ForceSend();
			ChatAddMassage.Add("Получены баксы: "+(int)result);
			parameters.PLAYER_GOLD+=(int)result;
		}
		else {
			ngui.Massage("Ошибка добавления баксов");
		}
		refresh_baks = false;
	}

	public IEnumerator GetFriendsScores ()
	{
		// Returns when there are no friends. Test mode fills the list with a fixed set; live mode
		// relies on sapi.GetFriends.
		if(core.network.users.friends == string.Empty)
			yield break;
		
		// Sends only the player's own sapi_uid as uids and adds one user from a Hashtable reply.
		WWW www = core.network.New(parameters.ACT_GET_USERS_SCORES, new Hashtable(){{"uids", parameters.sapi_uid}});
		yield return StartCoroutine (core.network.Get (www));
		
		// Data is called twice here, so the text is unserialized twice.
		if(core.network.Data(www) is Hashtable)
		{
			Hashtable result = (Hashtable)core.network.Data(www);	
			core.network.users.AddNewUser ((string)result["uid"], (string)result["score"], (string)result["kill"], (string)result["death"], 0, false, true, false);
		
		}
		yield break;
	}

	public IEnumerator Verify (string purchaseData, string signature)
	{
		// Uses the same empty-friends guard, so purchase data is not sent while the friend list is
		// empty. The reply is only printed.
		if (core.network.users.friends == string.Empty)
			yield break;
		
		WWW www = core.network.New(parameters.ACT_VERIFY, new Hashtable(){{"responseData", purchaseData}, {"signature", signature}});
		yield return StartCoroutine (core.network.Get (www));
		print (www.text);
	}
	
	private IEnumerator GetTopScores ()
	{
		WWW www = core.network.New(parameters.ACT_GET_TOP_SCORES, null);
		yield return StartCoroutine (core.network.Get (www));
		// Clears the list before AddNewUsers runs.
		core.network.users.Clean (true, false);
		AddNewUsers (core.network.Data (www), false, true, false);
		yield break;
	}
	
	private IEnumerator GetTournamentScores ()
	{
		WWW www = core.network.New(parameters.ACT_GET_TOURNAMENT_SCORES, null);
		yield return StartCoroutine (core.network.Get (www));
		core.network.users.Clean (false, true);
		AddNewUsers (core.network.Data (www), false, false, true);
		
		bool find = false;
		// Matches on api_uid, while the fallback in GetUserTournamentScores records sapi_uid.
		foreach (NetworkUser user in core.network.users.users_tournament)
			if (user.uid == parameters.api_uid)
				find = true;
		if (!find)
			StartCoroutine ("GetUserTournamentScores");
		
		yield break;
	}
	
	private IEnumerator GetUserTournamentScores ()
	{
		WWW www = core.network.New(parameters.ACT_GET_USERS_TOURNAMENT_SCORES, null);
		yield return StartCoroutine (core.network.Get (www));
		Hashtable result = (Hashtable)core.network.Data (www);
			// With no row for the player, a zero record under sapi_uid is added instead.
			if (result != null)
				core.network.users.AddNewUser ((string)result["uid"], (string)result["score"], (string)result["kill"], (string)result["death"], 0, false, false, true);
				else core.network.users.AddNewUser (parameters.sapi_uid, "0", "0", "0", 0, false, false, true);
		core.network.users.SortAll ();
	}

	/// <summary>
	/// uids is filled only when friend is true; the top and tournament paths pass false, so
	/// GetProfiles receives an empty string. Profiles are requested only outside the editor and
	/// outside GAME_TESTMODE.
	/// </summary>
	private void AddNewUsers (object result, bool friend, bool top, bool tournament)
	{
		string uids = string.Empty;
		
		if (friend)
		{
			uids = core.network.users.friends;
			core.network.users.AddExceptedFriends ();
		}
		core.network.users.SortAll ();
		if (!Application.isEditor && !parameters.GAME_TESTMODE) {
			StartCoroutine (core.network.sapi.GetProfiles (uids));
		}
	}

	private IEnumerator RefreshUsersScores (List<NetworkUser> users)
	{
		if (refresh_users_scores) yield break;
		refresh_users_scores = true;
		
		// Chooses the request by list reference, not by contents; any other list sends nothing,
		// and the flag is simply set and cleared.
		if (users == core.network.users.users_friends)
			yield return StartCoroutine (GetFriendsScores ());
			else if (users == core.network.users.users_top)
				yield return StartCoroutine (GetTopScores ());
			else if (users == core.network.users.users_tournament)
				yield return StartCoroutine (GetTournamentScores ());
		
		refresh_users_scores = false;
	}
	
	private void GetUsersScores (List<NetworkUser> users)
	{
		if (refresh_users_scores)
			return;
		refresh_users_scores = true;
		refresh_users_scores = false;
	}

	public IEnumerator GetPlayerInventory ()
	{
	
		if (refresh_inventory) yield break;
		refresh_inventory = true;
		WWW www = core.network.New(parameters.ACT_GET_PLAYER_INVENTORY_NEW, null);
		yield return StartCoroutine(core.network.Get(www));
		object result = core.network.Data (www);
		
		// All four counters stay "0" when the reply is not a Hashtable.
		string cn1="0";
		string cn2="0";
		string cn3="0";
		string cn4="0";
		if (result is Hashtable)
		{
			Hashtable ht =(Hashtable)result;
			if(ht==null)print("ht is null");
			if(ht!=null){	
				// Entries are read under the integer keys 0 to 3; a table keyed by the strings "0"
				// to "3" would not match, because Hashtable compares boxed ints and strings as
				// different keys.
				cn1 = (string)ht[0];
				cn2 = (string)ht[1];
				cn3 = (string)ht[2];
				cn4 = (string)ht[3];
			}
		}
		ngui.gui.rashod.Hp=cn1;
		ngui.gui.rashod.Guard=cn2;
		ngui.gui.rashod.Expl=cn3;
		ngui.gui.rashod.Speed=cn4;
		refresh_inventory = false;
	}
	private void GetArtifacts ()
	{
		if (refresh_artifacts)
			return;
		refresh_artifacts = true;
		WWW www = core.network.New(parameters.ACT_GET_ARTIFACTS, null);
		StartCoroutine (core.network.Get (www));
		Hashtable result = (Hashtable)core.network.Data (www);		
		refresh_artifacts = false;
	}
	
	public IEnumerator BuyArtifact (string receiver_uid, int artifact_id, int price, bool gift)
	{
		if (refresh_buyartifact)
		{
			yield break;
		}
		refresh_buyartifact = true;
		print ("Buy" + artifact_id);
		// price is not sent; on success it is subtracted from PLAYER_PLATINUM locally.
		WWW www = core.network.New(parameters.ACT_BUY_RASHOD, new Hashtable(){{"receiver_uid", receiver_uid}, {"artifact_id", artifact_id}});
		yield return StartCoroutine(core.network.Get(www));
		print (www.text);
		object result = core.network.Data (www);
		print(result);
		// A non-bool reply changes nothing and shows no message.
		if (result is bool)
		{
			if ((bool)result)
			{
				parameters.PLAYER_PLATINUM -= price;
				// Refetches the consumable counters so the panel shows the new count.
				core.network.actions.StartCoroutine(GetPlayerInventory());
				ngui.Massage ("Вы купили расходник.");
			}	
			else ngui.Massage ("Не достаточно средств. Пополните их в левом верхнем углу.");
		}
		refresh_buyartifact = false;
	}
	
	public IEnumerator UseArtifact (int artifact_id)
	{
		if (refresh_useartifact)
			yield break;
		refresh_useartifact = true;
		WWW www = core.network.New(parameters.ACT_USE_RASHOD, new Hashtable(){{"artifact_id", artifact_id}});
		yield return StartCoroutine(core.network.Get(www));
		
		object result = core.network.Data (www);
		
		// Ids 1 to 4 each lower one displayed counter by 1 and send UseRasxod with the matching
		// type to the player object; id 2 lowers Guard, for example. Other ids change nothing but
		// still print.
		if (result is bool)
		{
			if ((bool)result)
			{
					if(artifact_id == 1){
						// int.Parse reads the counter text shown on the panel, so that text must
						// stay numeric.
						ngui.gui.rashod.Hp =	(int.Parse(ngui.gui.rashod.Hp) - 1).ToString();
						core.photon.Player.SendMessage("UseRasxod", RasxodComponent.typeRasxod.hp);
					}
					if(artifact_id == 2){
						ngui.gui.rashod.Guard =	(int.Parse(ngui.gui.rashod.Guard) - 1).ToString();
			  			core.photon.Player.SendMessage("UseRasxod", RasxodComponent.typeRasxod.guard);
					}
					if(artifact_id == 3){
						ngui.gui.rashod.Expl = (int.Parse(ngui.gui.rashod.Expl) - 1).ToString();
						core.photon.Player.SendMessage("UseRasxod", RasxodComponent.typeRasxod.exp);
					}
					if(artifact_id == 4){
						ngui.gui.rashod.Speed = (int.Parse(ngui.gui.rashod.Speed) - 1).ToString();
					    core.photon.Player.SendMessage("UseRasxod", RasxodComponent.typeRasxod.speed);
					}
				print ("UseArtifakt");
			}	
			else print ("NoArtifakt");
		}
		refresh_useartifact = false;
	}

	public IEnumerator SaveRekord (int kill, int death, int win)
	{
		// Uses the literal action code "55", then refreshes player info and friend scores.
		WWW www = core.network.New("55", new Hashtable(){{"kill", kill}, {"death", death}, {"win", win}});
			yield return StartCoroutine(core.network.Get(www));
		
		yield return StartCoroutine (GetPlayerInfo (false));
		yield return StartCoroutine (core.network.actions.GetFriendsScores ());
	}
	public IEnumerator Mail (string massage)
	{
		// Uses the literal action code "65"; the reply is only printed.
		WWW www = core.network.New("65", new Hashtable(){{"massage", massage}});
			yield return StartCoroutine(core.network.Get(www));
		
		print(core.network.Data (www));
	}
}
