/*
 * Main menu bar state bound to the UI: visibility flags, currency and progress labels, and the
 * sound toggle. Its command methods switch between menu and battle, and open one window after
 * ngui.CloseWindows has hidden the others. They pass network actions to the Core object by
 * message. ngui.Update rewrites the stat properties every frame while Visible is true, so values
 * written to them from elsewhere are overwritten then.
 */
using EZData;
using UnityEngine;

public class ButtonPanel : Context
{
    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();

    public Property<bool> VisibleProperty
    {
        get { return _privateVisibleProperty; }
    }

    public bool Visible
    {
        get { return VisibleProperty.GetValue(); }
        set { VisibleProperty.SetValue(value); }
    }

    /// <summary>
    /// Switches the menu group: set true by the Ui constructor and by InMenu, false by InBattle.
    /// </summary>
    private readonly Property<bool> _privateMenuVisibleProperty = new Property<bool>();

    public Property<bool> MenuVisibleProperty
    {
        get { return _privateMenuVisibleProperty; }
    }

    public bool MenuVisible
    {
        get { return MenuVisibleProperty.GetValue(); }
        set { MenuVisibleProperty.SetValue(value); }
    }

    private readonly Property<string> _privateGoldProperty = new Property<string>();

    public Property<string> GoldProperty
    {
        get { return _privateGoldProperty; }
    }

    public string Gold
    {
        get { return GoldProperty.GetValue(); }
        set { GoldProperty.SetValue(value); }
    }

    private readonly Property<string> _privatePlatinumProperty = new Property<string>();

    public Property<string> PlatinumProperty
    {
        get { return _privatePlatinumProperty; }
    }

    public string Platinum
    {
        get { return PlatinumProperty.GetValue(); }
        set { PlatinumProperty.SetValue(value); }
    }

    /// <summary>
    /// Hides the menu, every window CloseWindows covers and the buy panel, then asks the Core
    /// object to start a game; Core must exist in the scene or Find returns null.
    /// </summary>
    public void InBattle()
    {
        MenuVisible = false;
        ngui.CloseWindows();
        ngui.gui.buyPanel.Visible = false;
        GameObject.Find("Core").SendMessage("PhotonStartGame");
    }
    /// <summary>
    /// Reverse of InBattle: shows the menu again, closes the windows and asks Core to leave the
    /// room.
    /// </summary>
    public void InMenu()
    {
        MenuVisible = true;
        ngui.CloseWindows();
        GameObject.Find("Core").SendMessage("LeaveRoom");
    }

    /// <summary>
    /// Closing first keeps this window the only one open among those CloseWindows manages; Record
    /// and Shop follow the same pattern.
    /// </summary>
    public void BuyGold()
    {
        ngui.CloseWindows();
        ngui.gui.wGold.Visible = true;
    }
    public void Record()
    {
        ngui.CloseWindows();
        ngui.gui.recordPanel.Visible = true;
    }

    public void Shop()
    {
        ngui.CloseWindows();
        ngui.gui.shopPanel.Visible = true;
    }

    private readonly Property<bool> _privateSoundOnProperty = new Property<bool>();
    public Property<bool> SoundOnProperty
    {
        get { return _privateSoundOnProperty; }
    }

    public bool SoundOn
    {
        get { return SoundOnProperty.GetValue(); }
        set { SoundOnProperty.SetValue(value); }
    }
    /// <summary>
    /// Flips SoundOn first, then calls the sound system to match the new value: from false it
    /// becomes true and On is called.
    /// </summary>
    public void ISoundOff()
    {
        SoundOn = !SoundOn;
        if (SoundOn)
        {
            core.sounds.On();
        }
        else
        {
            core.sounds.Off();
        }
    }

    /// <summary>
    /// Holds the "kills/next" text built by ngui.Update; for example, 3 kills with nextEnemy 10
    /// gives "3/10".
    /// </summary>
    private readonly Property<string> _privateLeavelIntProperty = new Property<string>();
    public Property<string> LeavelIntProperty
    {
        get { return _privateLeavelIntProperty; }
    }

    public string LeavelInt
    {
        get { return LeavelIntProperty.GetValue(); }
        set { LeavelIntProperty.SetValue(value); }
    }

    private readonly Property<string> _privateLeavelStringProperty = new Property<string>();
    public Property<string> LeavelStringProperty
    {
        get { return _privateLeavelStringProperty; }
    }

    public string LeavelString
    {
        get { return LeavelStringProperty.GetValue(); }
        set { LeavelStringProperty.SetValue(value); }
    }

    /// <summary>
    /// Holds the "ENEMY/MAXENEMY" text written by ngui.Update.
    /// </summary>
    private readonly Property<string> _privateEnemyIntProperty = new Property<string>();
    public Property<string> EnemyIntProperty
    {
        get { return _privateEnemyIntProperty; }
    }

    public string EnemyInt
    {
        get { return EnemyIntProperty.GetValue(); }
        set { EnemyIntProperty.SetValue(value); }
    }

    /// <summary>
    /// Receives the mm:ss countdown from ngui.Update, or "00:00" once ENEMY reaches MAXENEMY.
    /// </summary>
    private readonly Property<string> _privateEnemyStringProperty = new Property<string>();
    public Property<string> EnemyStringProperty
    {
        get { return _privateEnemyStringProperty; }
    }

    public string EnemyString
    {
        get { return EnemyStringProperty.GetValue(); }
        set { EnemyStringProperty.SetValue(value); }
    }

    /// <summary>
    /// Whole-number percentage ENEMY*100/MAXENEMY; for example, 3 of 4 gives 75.
    /// </summary>
    private readonly Property<int> _privateBateryIntProperty = new Property<int>();
    public Property<int> BateryIntProperty
    {
        get { return _privateBateryIntProperty; }
    }

    public int BateryInt
    {
        get { return BateryIntProperty.GetValue(); }
        set { BateryIntProperty.SetValue(value); }
    }

    /// <summary>
    /// Kill-progress percentage; ngui.Update leaves it unchanged while nextEnemy is 0.
    /// </summary>
    private readonly Property<int> _privateLeavelIntIntProperty = new Property<int>();
    public Property<int> LeavelIntIntProperty
    {
        get { return _privateLeavelIntIntProperty; }
    }

    public int LeavelIntInt
    {
        get { return LeavelIntIntProperty.GetValue(); }
        set { LeavelIntIntProperty.SetValue(value); }
    }
    
    /// <summary>
    /// The entry of ngui.leavelString for the player's level.
    /// </summary>
    private readonly Property<string> _privateLeavelZvanieProperty = new Property<string>();
    public Property<string> LeavelZvanieProperty
    {
        get { return _privateLeavelZvanieProperty; }
    }

    public string LeavelZvanie
    {
        get { return LeavelZvanieProperty.GetValue(); }
        set { LeavelZvanieProperty.SetValue(value); }
    }
}
