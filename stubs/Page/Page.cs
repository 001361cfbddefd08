// Stand-in for the social-network page that hosts the game: answers Application.ExternalCall the way the page
// does, by SendMessage to the Core object, from the settings; payment dialogs answer nothing (unpaid).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Page
{
    readonly Dictionary<string, string> settings;

    public Page(Dictionary<string, string> settings)
    {
        this.settings = settings;
    }

    string Get(string key)
    {
        string value;
        return settings.TryGetValue(key, out value) ? value : string.Empty;
    }

    public void Call(string functionName, object[] args)
    {
        string[] a = args.Select(x => x == null ? string.Empty : x.ToString()).ToArray();
        Debug.Log("Page: " + functionName + "(" + string.Join(", ", a) + ")");
        GameObject core = GameObject.Find("Core");
        switch (functionName)
        {
            case "SAPIInit":
                core.SendMessage(a[0], string.Join(",", new[] { Get("uid"), Get("auth_key"), string.Empty, string.Empty,
                    Get("server_url"), Get("language"), Get("network"), Get("fullscreen") }));
                break;
            case "SAPIGetProfiles":
                foreach (string uid in a[2].Split(',').Where(u => u != string.Empty))
                {
                    bool own = uid == Get("uid");
                    // Only the signed-in uid gets names and a photo from the settings; every other
                    // uid gets a fixed first name, its uid as last name and no photo.
                    core.SendMessage(a[0], string.Join(",", new[] { uid, own ? Get("first_name") : "Игрок", own ? Get("last_name") : uid, own ? Get("photo") : string.Empty }));
                }
                core.SendMessage(a[1]);
                break;
            case "SAPIGetFriends":
                core.SendMessage(a[0], Get("friends"));
                break;
        }
    }
}
