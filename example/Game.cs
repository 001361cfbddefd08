// The start: does the engine's part (the engine would load these scenes and prefabs from their files) and no more.
using System;
using System.Collections.Generic;
using System.IO;
using EZData;
using UnityEngine;

public static class Game
{
    public static Dictionary<string, string> settings;

    /// <summary>key=value lines of settings.txt beside the program; a uid on the command line replaces the player's.</summary>
    public static Dictionary<string, string> ReadSettings(string[] args)
    {
        var result = new Dictionary<string, string>();
        foreach (string line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.txt")))
        {
            int eq = line.IndexOf('=');
            if (eq > 0) result[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
        }
        if (args.Length > 0)
        {
            result["uid"] = args[0];
            result["prefs"] = "prefs-" + args[0] + ".txt";
        }
        return result;
    }

    /// <summary>Starts the engine with these settings and loads scene 0, as the player does when the page opens.</summary>
    public static void Start(Dictionary<string, string> values)
    {
        settings = values;
        Engine.Reset();
        PlayerPrefs.Open(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, values["prefs"]));
        Engine.Page = new Page(values).Call;
        Engine.RegisterScene(0, "Garage", Garage);
        Prefabs();
        Application.LoadLevel(0);
        Engine.Frame();
    }

    static GameObject Child(Transform parent, string name, Vector3 position)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = position;
        return go;
    }

    static readonly string[] tankNames = { "Tank1", "Tank2", "Tank3", "Tank4" };
    static readonly string[] ranks = { "Рядовой", "Ефрейтор", "Младший сержант", "Сержант", "Старший сержант", "Старшина",
        "Прапорщик", "Младший лейтенант", "Лейтенант", "Старший лейтенант", "Капитан", "Майор", "Подполковник", "Полковник",
        "Генерал-майор", "Генерал-лейтенант", "Генерал-полковник", "Генерал армии", "Маршал" };

    static void Prefabs()
    {
        Engine.Prefab("Sound", go => go.AddComponent<AudioSource>().playOnAwake = false);
    }

    /// <summary>Scene 0: the Core object, the main camera and the garage with its tanks.</summary>
    static void Garage()
    {
        var coreGO = new GameObject("Core");
        coreGO.AddComponent<persistent>();
        coreGO.AddComponent<core>();
        coreGO.AddComponent<network>();
        coreGO.AddComponent<PhotonView>();
        coreGO.AddComponent<photon>();
        coreGO.AddComponent<options>();
        coreGO.AddComponent<AudioSource>().clip = AudioClip.Create("Music", 120f);
        var s = coreGO.AddComponent<sounds>();
        s.killSound = new AudioClip[6];
        for (int i = 0; i < 6; i++) s.killSound[i] = AudioClip.Create("Kill" + (i + 2), 1f);
        s.soundPrefab = (GameObject)Resources.Load("Sound");
        var view = coreGO.AddComponent<ngui>();
        view.View = coreGO.AddComponent<NguiRootContext>();
        view.leavelString = ranks;
        coreGO.AddComponent<excel>();
        coreGO.AddComponent<network_stats>();
        coreGO.AddComponent<parameters>();

        var rig = new GameObject("Camera Rig");
        rig.AddComponent<MainCamera>();
        var cam = Child(rig.transform, "Main Camera", Vector3.zero);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        s.listener = cam.AddComponent<AudioListener>();

        var profile = new GameObject("Profile UI");
        profile.tag = "Profille";
        var select = profile.AddComponent<SelectTank>();
        for (int i = 0; i < tankNames.Length; i++)
        {
            var tank = Child(profile.transform, tankNames[i], new Vector3(i * 10f, 0f, 0f));
            var node = Child(profile.transform, "Camera Node " + (i + 1), new Vector3(i * 10f, 3f, -8f));
            select.tanks.Add(new Tank { tank = tank, cameraNode = node });
        }
    }
}
