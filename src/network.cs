/*
 * Builds, signs and sends game-server requests and decodes their replies. Start attaches the
 * serializer, social-API, actions and users components to this object, and other scripts reach
 * them through core.network. Load runs the startup sequence in order: it chooses a test or live
 * identity, picks the sid, then fetches player info, friends and inventory. Each request is built
 * with New, awaited with Get and read with Data, which expects the reply text to carry a tag
 * prefix.
 */
using UnityEngine;
using System.Collections;

public class network : MonoBehaviour
{

	public network_serializer serializer;
	public network_sapi sapi;
	public network_actions actions;
	public network_users users;
	/// <summary>
	/// Load sets this in the editor and on Android; when it is true, the social API is skipped and
	/// a fixed identity is used.
	/// </summary>
	public bool testMode;

	/// <summary>
	/// Reply prefixes: Check searches the response text for them, and Data strips the result tag
	/// before unserializing.
	/// </summary>
	private string TAG_RESULT = "result:";
	private string TAG_ERROR = "error:";
	private string TAG_MSG = "msg:";

	/// <summary>
	/// These components must exist before Load or any request runs, because New uses serializer and
	/// Load uses sapi, actions and users.
	/// </summary>
	private void Start ()
	{
		serializer = gameObject.AddComponent<network_serializer> ();
		sapi = gameObject.AddComponent<network_sapi> ();
		actions = gameObject.AddComponent<network_actions> ();
		users = gameObject.AddComponent<network_users> ();
	}

	public IEnumerator Load ()
	{
		core.ngui.LoadText ("Загрузка");
		ngui.Console("ID: "+SystemInfo.deviceUniqueIdentifier);
		// Android also counts as test mode here, so sapi.Init is never called there; the Android
		// block below then replaces the fixed uid with the device id.
		if (Application.isEditor || Application.platform == RuntimePlatform.Android)
		{
			testMode = true;
		}
		if (testMode) {
			parameters.sapi_uid = "10000001";
			parameters.sid = 3;
			ngui.gui.VisibleButtonFriend = true;
			parameters.sapi_auth_key = "0";
			parameters.PLAYER_NAME="Admin1";

		} else {
			ngui.Console (">> sapi.Init() >> ");
			yield return StartCoroutine (sapi.Init ());
		}
		// Runs after the test values are set, so on Android the test sid 3 becomes 2.
		if (Application.platform == RuntimePlatform.Android) {
			parameters.sid = 2;
			parameters.sapi_uid=SystemInfo.deviceUniqueIdentifier;
			
		}
		core.ngui.LoadText ("Соединение с сервером");
		// The sapi_type checks run last and override any sid set above; for example "ok" gives sid
		// 5 even in test mode. GetPlayerInfo sends this sid and chooses the price list from it.
		if (parameters.sapi_type == "vk") {
			ngui.gui.VisibleButtonFriend = true;
			parameters.sid = 3;
		}
		if (parameters.sapi_type == "ok") {
			ngui.gui.VisibleButtonFriend = true;
			parameters.sid = 5;
		}
		if (parameters.sapi_type == "mm") {
			ngui.gui.VisibleButtonFriend = true;
			parameters.sid = 6;
		}
		ngui.Console("IG: "+ parameters.sapi_uid);
		core.ngui.LoadText (Localization.instance.Get ("GetInformation"));
		ngui.Console("GetInformation");
		// Must finish before friends and inventory load, because the reply overwrites sapi_uid and
		// fills PLAYER_LOGINS, which New sends with every later request.
		yield return StartCoroutine (actions.GetPlayerInfo (true));
		ngui.Console("GetInformation isDone");
		core.ngui.LoadText ("Получаем друзей");
		ngui.Console("IGA: "+ parameters.sapi_uid);
		if (testMode) {
				core.network.users.friends = "1,2,10000002,10000003,10000004,10000005,10000006,10000007,10000003,10000008,10000005,10000009,10000010";				
		} else {
			ngui.Console (">> sapi.GetProfiles() >> ");
			yield return StartCoroutine (core.network.sapi.GetProfiles (parameters.api_uid));
			ngui.Console (">> sapi.GetFriends() >> ");
			sapi.GetFriends ();
		}
		// A fresh player entry is created on every load, replacing any earlier one.
		core.network.users.player = ScriptableObject.CreateInstance<NetworkUser>();
		core.network.users.player.photo_url = "http://photos.example/avatar.jpg";
		ngui.Console (">> actions.GetFriendsScores() >> ");
		// Not awaited, so friend scores load alongside the inventory requests below.
		StartCoroutine (actions.GetFriendsScores ());
		ngui.Console (">> actions.GetPlayerInventoryList() >> ");
		yield return StartCoroutine (actions.GetPlayerInventoryList ());		
		ngui.Console (">> actions.GetPlayerInventory() >> ");
		yield return StartCoroutine (actions.GetPlayerInventory ());
	}

	/// <summary>
	/// Adds the shared fields to the caller's table, mutating it, then signs the result.
	/// Hashtable.Add throws on a duplicate key, so a caller's table must not already hold action,
	/// uid, auth_key, version or logins, and one table cannot be passed twice. logins is left out
	/// while PLAYER_LOGINS is -1.
	/// </summary>
	public WWW New (string action, Hashtable data_array)
	{
		if (data_array == null) {
			data_array = new Hashtable ();
			data_array.Add ("action", action);
		} else {
			data_array.Add ("action", action);
		}
		data_array.Add ("uid", parameters.sapi_uid);
		data_array.Add ("auth_key", parameters.sapi_auth_key);
		data_array.Add ("version", parameters.GAME_VERSION);
		if (parameters.PLAYER_LOGINS != -1) {
						data_array.Add ("logins", parameters.PLAYER_LOGINS);
				}
		string data = serializer.Serialize(data_array);
		// Two MD5 rounds. For 40 characters of data and 5 entries, the first round hashes data +
		// "_40_5_" + auth key; the second hashes that hash, its length plus 108, and the game
		// version. The server must rebuild the same string, so any change to field order or
		// serialization changes the key.
		string secure_key = core.MD5(data + "_" + data.Length + "_" + data_array.Count + "_" + parameters.sapi_auth_key);
		secure_key = core.MD5 (secure_key + (secure_key.Length + 108) + parameters.GAME_VERSION);
		ngui.Console (">> www >> " + action);
		WWWForm form = new WWWForm ();
		form.AddField ("data", data);
		form.AddField ("secure_key", secure_key);
		return new WWW (parameters.GAME_SERVER_URL, form);
	}

	/// <summary>
	/// Yields until the download completes, then runs Check. A false result would park this
	/// coroutine and its callers forever, but every branch of Check returns true, so callers always
	/// resume, even after a network error, and then read Data.
	/// </summary>
	public IEnumerator Get (WWW www)
	{
		yield return www;
		if (Check (www) == false) while (true) yield return 0;
	}

	private bool Check (WWW www)
	{
		string error = string.Empty;
		
		if (www.error != null) {
			print ("Wrong connection " + www.error);
			return true;
		}

		// The result tag is tested first, so it wins when the text also contains msg or error.
		if (www.text.Contains (TAG_RESULT))
						return true;

		if (www.text.Contains (TAG_MSG)) {
			// The msg payload must unserialize to a string; otherwise the cast throws
			// InvalidCastException.
			string s = (string)serializer.Unserialize (www.text.Replace (TAG_MSG, string.Empty));
			print ("msg: " + s);
			return true;
		}

		// Error-tagged text is reported without its tag, any other non-empty text as wrong data,
		// and empty text as null data.
		if (www.text.Contains (TAG_ERROR))
						error = "Ошибка - '" + www.text.Replace (TAG_ERROR, string.Empty) + "'";
		else if (www.text.Length > 0)
						error = "Err - wrong data '" + www.text + "'";
		else if (www.text.Length == 0)
						error = "Err - null data";
		else
						error = "Unknow error";

		print (error);
		ngui.Console (">> error >> " + error);
		return true;
	}

	/// <summary>
	/// Removes every occurrence of the result tag and unserializes the rest; callers cast the
	/// object to a Hashtable, string, bool or int, depending on the action.
	/// </summary>
	public object Data (WWW www)
	{
		string s = www.text.Replace (TAG_RESULT, string.Empty);
		ngui.Console (">> " + s);
		return serializer.Unserialize (s);
	}
}
