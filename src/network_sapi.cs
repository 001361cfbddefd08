/*
 * Bridges the game and its hosting web page through Application.ExternalCall, passing a handler
 * name that the page's answer is paired with here. Init and GetProfiles send a request, then poll
 * a private flag each frame until SAPIInit or SAPIProfilesLoaded sets it, and clear it afterwards.
 * Handlers split delimited strings with parameters.Arg and write the results into the shared
 * parameters and core.network state. Payment, post, invite and profile actions call
 * core.options.WindowMode before the external call.
 */
using System.Collections;
using Playtomic;
using UnityEngine;

public class network_sapi : MonoBehaviour
{
    private bool callback_init;
    private bool callback_profiles;

    private void Call(string functionName, string parameter1, string parameter2, string parameter3)
    {
        Application.ExternalCall(functionName,
                                 new object[] {parameter1, parameter2, parameter3});
    }

    private void Call4(string functionName, string parameter1, string parameter2, string parameter3, string parameter4)
    {
        Application.ExternalCall(functionName,
                                 new object[] { parameter1, parameter2, parameter3, parameter4 });
    }

    /// <summary>
    /// Waits one frame per loop until SAPIInit sets callback_init, then clears the flag so a later
    /// Init waits again.
    /// </summary>
    public IEnumerator Init()
    {
        Call("SAPIInit","SAPIInit", string.Empty, string.Empty);

        print("yieldtrue");
        while (!callback_init)
            yield return 0;
        print("yieldfalse");

        callback_init = false;
    }

    public void SAPIInit(string arguments)
    {
        // Field 0 goes into both sapi_uid and api_uid; fields 2 and 3 are not read here.
        parameters.sapi_uid = parameters.Arg(arguments, 0);
        parameters.api_uid = parameters.Arg(arguments, 0);
        parameters.sapi_auth_key = parameters.Arg(arguments, 1);
        parameters.GAME_SERVER_URL = parameters.Arg(arguments, 4);

        var language = parameters.Arg(arguments, 5);

        parameters.sapi_type = parameters.Arg(arguments, 6);
        // Only the exact string "1" sets fullscreen; any other value leaves sapi_fullscreen
        // unchanged rather than setting it false.
        if (parameters.Arg(arguments, 7) == "1")
        {
            parameters.sapi_fullscreen = true;
        }

        if (parameters.GAME_LANGUAGE != language)
        {
            parameters.GAME_LANGUAGE = language;
        }

        print("callbackinittrue");
        callback_init = true;
    }

    private void SAPIInstall()
    {
    }

    private void SAPISettings()
    {
    }

    /// <summary>
    /// The timeout coroutine runs regardless of any reply, so after five seconds SAPIAddFriends
    /// runs with the player's own uid.
    /// </summary>
    public void GetFriends()
    {
        Call("SAPIGetFriends", "SAPIAddFriends", string.Empty, string.Empty);
        StartCoroutine(GetFriendsTimeout());
    }

    private IEnumerator GetFriendsTimeout()
    {
        yield return new WaitForSeconds(5);
        SAPIAddFriends(parameters.sapi_uid);
    }

    /// <summary>
    /// Stores the uid string as the friend list, then requests profiles for those same uids.
    /// </summary>
    private void SAPIAddFriends(string uids)
    {
        core.network.users.friends = uids;
        StartCoroutine(GetProfiles(uids));
    }

    /// <summary>
    /// SAPILoadProfile is named for each profile and SAPIProfilesLoaded for the end;
    /// callback_profiles is one shared flag, so one completion releases every GetProfiles waiting
    /// on it.
    /// </summary>
    public IEnumerator GetProfiles(string uids)
    {
        Call("SAPIGetProfiles", "SAPILoadProfile", "SAPIProfilesLoaded", uids);

        while (!callback_profiles)
            yield return 0;

        callback_profiles = false;
    }

    /// <summary>
    /// Reads fields 0 to 3 as uid, first name, last name and photo; a profile whose uid equals
    /// api_uid also sets PLAYER_NAME, for example "Ann" and "Lee" give "Ann Lee".
    /// </summary>
    public void SAPILoadProfile(string profile)
    {
        var uid = parameters.Arg(profile, 0);
        var first_name = parameters.Arg(profile, 1);
        var last_name = parameters.Arg(profile, 2);
        var photo = parameters.Arg(profile, 3);

        if (parameters.api_uid == uid)
        {
            parameters.PLAYER_NAME = first_name + " " + last_name;
        }

        StartCoroutine(core.network.users.LoadUserProfile(uid, first_name, last_name, photo));
    }

    private void SAPIProfilesLoaded()
    {
        callback_profiles = true;
    }

    private void OpenProfilePage(NetworkUser user)
    {
        core.options.WindowMode();
        Call("SAPIProfilePage", user.uid, string.Empty, string.Empty);
    }

    private void AddPost(string type, string value, string text)
    {
        core.options.WindowMode();
        Call("SAPIAddPost", type, value, text);
    }

    private void AddGiftPost(int artifact_id, string receiver_uid)
    {
    }

    private void AddDuelPost(int receiver_uid)
    {
    }

    public void InviteFriend()
    {
        core.options.WindowMode();
        Log.CustomMetric("InviteFriend", "Friends", true);
        Log.ForceSend();

        Call("SAPIInviteFriend", string.Empty, string.Empty, string.Empty);
    }

    private void PaymentPage()
    {
        core.options.WindowMode();

        Log.CustomMetric("PaymentPage", "Api", true);
        Log.ForceSend();

        Call("SAPIPaymentPage", "SAPIPaymentPage", string.Empty, string.Empty);
    }

    /// <summary>
    /// PaymentDialog0 to PaymentDialog4 use price indexes 0 to 4 with isBaks true; Payment1 to
    /// Payment5 use indexes 5 to 9 with isBaks false, so sapi_prices2 needs at least ten entries.
    /// </summary>
    private void PaymentDialog0()
    {
        PaymentDialog(parameters.sapi_prices2[0].ToString(), ngui.gui.wGold.Gold0, true);
    }

    private void PaymentDialog1()
    {
        PaymentDialog(parameters.sapi_prices2[1].ToString(), ngui.gui.wGold.Gold1, true);
    }

    private void PaymentDialog2()
    {
        PaymentDialog(parameters.sapi_prices2[2].ToString(), ngui.gui.wGold.Gold2, true);
    }

    private void PaymentDialog3()
    {
        PaymentDialog(parameters.sapi_prices2[3].ToString(), ngui.gui.wGold.Gold3, true);
    }

    private void PaymentDialog4()
    {
        PaymentDialog(parameters.sapi_prices2[4].ToString(), ngui.gui.wGold.Gold4, true);
    }

    private void Payment1()
    {
        PaymentDialog(parameters.sapi_prices2[5].ToString(), ngui.gui.wGold.Gold5, false);
    }

    private void Payment2()
    {
        PaymentDialog(parameters.sapi_prices2[6].ToString(), ngui.gui.wGold.Gold6, false);
    }

    private void Payment3()
    {
        PaymentDialog(parameters.sapi_prices2[7].ToString(), ngui.gui.wGold.Gold7, false);
    }

    private void Payment4()
    {
        PaymentDialog(parameters.sapi_prices2[8].ToString(), ngui.gui.wGold.Gold8, false);
    }

    private void Payment5()
    {
        PaymentDialog(parameters.sapi_prices2[9].ToString(), ngui.gui.wGold.Gold9, false);
    }

    private void PaymentDialog(string votes, string coins, bool isBaks)
    {
        core.options.WindowMode();
        Debug.Log(votes);

        var label = string.Empty;

        // The label is filled only when sid is 5, naming the first currency for isBaks and the
        // second otherwise; in all other cases an empty label is sent.
        if (parameters.sid == 5)
        {
            label = isBaks ? coins + " баксов" : coins + " платины";
        }

        Call("SAPIPaymentDialog", "SAPIPaymentDialog", votes, label);
    }

    private void PaymentDialogWeapon(string votes, string id)
    {
        core.options.WindowMode();
        Call("SAPIPaymentDialogWeapon", "SAPIPaymentDialog", votes, id);
    }

    /// <summary>
    /// Shows a confirmation message and reloads player info from the server; the money argument is
    /// not used.
    /// </summary>
    private void SAPIPaymentDialog(string money)
    {
        ngui.Massage("Вы пополнили счет");
        StartCoroutine(core.network.actions.GetPlayerInfo(false));
    }

    private void SAPIPaymentDisplayDialog()
    {
    }
}
