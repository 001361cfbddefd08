/*
 * Keeps every known NetworkUser in users, one per uid. AddNewUser creates or updates entries and
 * works out a level and the next kill threshold. SortAll fills the friends, top and tournament
 * lists from each user's flags, ordered by score. LoadUserProfile fills in a user's name and
 * downloads the photo, one download at a time. The lists are created in Start, so calls made
 * before Start runs find them null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class network_users : MonoBehaviour
{
    public NetworkUser player;
    public List<NetworkUser> users;
    public List<NetworkUser> users_friends;
    /// <summary>
    /// The index of the last friend after SortAll, so it is -1 when there are no friends.
    /// </summary>
    public int users_friends_count;
    public List<NetworkUser> users_top;
    public List<NetworkUser> users_tournament;

    public string friends;

    private void Start()
    {
        users = new List<NetworkUser>();
        users_friends = new List<NetworkUser>();
        users_top = new List<NetworkUser>();
        users_tournament = new List<NetworkUser>();
    }

    private void Reset()
    {
        users.Clear();
        users_friends.Clear();
        users_top.Clear();
        users_tournament.Clear();
    }

    //Создает новый экземпляр пользователя и добавляет его в массив
    public NetworkUser AddNewUser(string uid, string score, string kill, string death, int mask, bool friend, bool top, bool tournament)
    {
        // Looking up by uid first makes a repeated uid update the same entry instead of adding a
        // second one.
        NetworkUser user = GetUserById(uid);

        if (user == null)
        {
            user = NetworkUser.CreateInstance<NetworkUser>();
            users.Add(user);
        }
        user.uid = uid;
        user.mask = mask;
		// These flags are only ever set to true here; Clean is what clears top and tournament.
		if(friend)
        user.friend = friend;
		if(top)
        user.top = top;
		if(tournament)
        user.tournament = tournament;
        if (score != null)
        {
        }
        if (score != null)
        {
            user.score = score;
        }
        // A tournament record stores kill as tournamentKill and leaves kill, level and nextEnemy
        // unchanged.
        if (!tournament)
        {
            user.kill = kill;
        }
        if (tournament)
        {
            user.tournamentKill = kill;
        }
        user.death = death;
        user.first_name = "";
        user.full_name = "";
        // int.Parse throws on a kill string that is not an integer.
        if (!tournament)
            user.leavel = GetLeavel(int.Parse(kill));
        if (!tournament)
            user.nextEnemy = GetNextEnemy(int.Parse(kill));
        // player always ends up as the user passed in the most recent call.
        player = user;
        return user;
    }

    int GetLeavel(int kill)
    {
        // Each later check overwrites the earlier ones, so the lowest threshold above kill decides
        // the level. For example, 1200 passes the checks down to < 1500 and gives 6. Any value of
        // 30000 or more gives 18.
        int leavel = 18;
        if (kill < 300000)
        {
            leavel = 18;
        }
        if (kill < 30000)
        {
            leavel = 17;
        }
        if (kill < 25000)
        {
            leavel = 16;
        }
        if (kill < 20000)
        {
            leavel = 15;
        }
        if (kill < 17500)
        {
            leavel = 14;
        }
        if (kill < 15000)
        {
            leavel = 13;
        }
        if (kill < 12500)
        {
            leavel = 12;
        }
        if (kill < 10000)
        {
            leavel = 11;
        }
        if (kill < 7500)
        {
            leavel = 10;
        }
        if (kill < 5000)
        {
            leavel = 9;
        }
        if (kill < 2500)
        {
            leavel = 8;
        }
        if (kill < 2000)
        {
            leavel = 7;
        }
        if (kill < 1500)
        {
            leavel = 6;
        }
        if (kill < 1000)
        {
            leavel = 5;
        }
        if (kill < 500)
        {
            leavel = 4;
        }
        if (kill < 270)
        {
            leavel = 3;
        }
        if (kill < 90)
        {
            leavel = 2;
        }
        if (kill < 30)
        {
            leavel = 1;
        }
        if (kill < 10)
        {
            leavel = 0;
        }
        return leavel;
    }

    int GetNextEnemy(int kill)
    {
        // Returns the lowest threshold above kill, using the same overwriting checks as GetLeavel.
        // For example, 1200 gives 1500 and 9 gives 10. Any value of 40000 or more gives 0.
        int nextEnemy = 0;
        if (kill < 40000)
        {
            nextEnemy = 40000;
        }
        if (kill < 30000)
        {
            nextEnemy = 30000;
        }
        if (kill < 25000)
        {
            nextEnemy = 25000;
        }
        if (kill < 20000)
        {
            nextEnemy = 20000;
        }
        if (kill < 17500)
        {
            nextEnemy = 17500;
        }
        if (kill < 15000)
        {
            nextEnemy = 15000;
        }
        if (kill < 12500)
        {
            nextEnemy = 12500;
        }
        if (kill < 10000)
        {
            nextEnemy = 10000;
        }
        if (kill < 7500)
        {
            nextEnemy = 7500;
        }
        if (kill < 5000)
        {
            nextEnemy = 5000;
        }
        if (kill < 2500)
        {
            nextEnemy = 2500;
        }
        if (kill < 2000)
        {
            nextEnemy = 2000;
        }
        if (kill < 1500)
        {
            nextEnemy = 1500;
        }
        if (kill < 1000)
        {
            nextEnemy = 1000;
        }
        if (kill < 500)
        {
            nextEnemy = 500;
        }
        if (kill < 270)
        {
            nextEnemy = 270;
        }
        if (kill < 90)
        {
            nextEnemy = 90;
        }
        if (kill < 30)
        {
            nextEnemy = 30;
        }
        if (kill < 10)
        {
            nextEnemy = 10;
        }
        return nextEnemy;
    }

    public void AddExceptedFriends()
    {
    }
    bool loadphoto;

    //Загружает данные пользователя к которому нет доступа в API
    public IEnumerator LoadUserProfile(string uid, string first_name, string last_name, string photo_url)
    {
        // An unknown uid does nothing: no name is set and nothing is downloaded.
        NetworkUser user = GetUserById(uid);

        if (user != null)
        {

            user.first_name = first_name;
            user.last_name = last_name;
            user.full_name = first_name + ' ' + last_name;
            user.photo_url = photo_url;

            // loadphoto lets only one coroutine download at a time; the others wait here one frame
            // at a time until it clears.
            while (loadphoto)
            {
                yield return 0;
            }
            loadphoto = true;
            WWW www = new WWW(user.photo_url);

            yield return www;

            // The texture is kept only when there is no error, the body does not contain "404 Not
            // Found" and the image is wider than 8 pixels. In every case loadphoto is then cleared
            // for the next waiting coroutine.
            if (user != null && www.isDone && string.IsNullOrEmpty(www.error) && !www.text.Contains("404 Not Found") && www.texture.width > 8)
            {
                user.photo = www.texture;
            }
            loadphoto = false;
        }
    }

    //Возвращает пользователя об ID
    NetworkUser GetUserById(string uid)
    {
        foreach (NetworkUser user in users)
        {
            if (user.uid == uid)
            {
                return user;
            }
        }
        return null;
    }

    //Очищает отметки топ листа и турнира
    public void Clean(bool top, bool tournament)
    {
        foreach (NetworkUser user in users)
        {
            if (top && user.top)
                user.top = false;
            if (tournament && user.tournament)
                user.tournament = false;
        }
    }

    //Распределяет пользователей по спискам друзей, топа и турнира
    public void SortAll()
    {
        // The lists are rebuilt from scratch, so a user whose flag was cleared drops out of its
        // list.
        users_friends.Clear();
        users_top.Clear();
        users_tournament.Clear();

        // A user can appear in more than one list at once.
        foreach (NetworkUser user in users)
        {
            if (user.friend)
            {
                users_friends.Add(user);
            }
            if (user.top)
            {
                users_top.Add(user);
            }
            if (user.tournament)
            {
                users_tournament.Add(user);
            }
        }
        users_friends = Sort(users_friends, false);
        users_friends_count = users_friends.Count - 1;
        users_top = Sort(users_top, false);
        users_tournament = Sort(users_tournament, true);
    }

    List<NetworkUser> Sort(List<NetworkUser> sortered, bool tournament)
    {
        // A selection sort in descending score order: each pass takes the first remaining user
        // with no strictly higher score. Equal scores keep their input order. For example, scores
        // 5, 9, 9 come out as the first 9, then the second 9, then 5.
        List<NetworkUser> output = new List<NetworkUser>();
        Dictionary<string, float> scores = new Dictionary<string, float>();

        foreach (NetworkUser user in sortered)
        {
            // float.Parse throws on a missing or non-numeric score, and Add throws if the same uid
            // appears twice.
            float score = float.Parse(user.score);
            scores.Add(user.uid, score);
        }

        List<NetworkUser> rest = new List<NetworkUser>(sortered);
        while (rest.Count > 0)
        {
            foreach (NetworkUser user in rest)
            {
                if (!SortIsThereAnyBigger(scores[user.uid], rest))
                {
                    output.Add(user);
                    // The break is required, because removing from rest while the foreach is still
                    // running over it would throw.
                    rest.Remove(user);
                    break;
                }
            }
        }
        return output;
    }

    bool SortIsThereAnyBigger(float score, List<NetworkUser> values)
    {
        for (int i = 0; i < values.Count; i++)
        {
            // The score is parsed again on every comparison, and a user compared with itself never
            // counts as bigger.
            if (score < float.Parse(values[i].score))
            {
                return true;
            }
        }
        return false;
    }
}
