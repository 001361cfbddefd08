/*
 * Owns the one Ui data context bound to the root view and drives it from game state. The first
 * instance to wake creates the context and stores it in the static gui field. The static helpers
 * and the panels' methods use that field, so they all depend on Awake having run. Each frame,
 * Update copies player, enemy and currency values into the button and game panels. It also runs a
 * 300-second countdown that requests a new enemy when it expires.
 */
using System;
using EZData;
using UnityEngine;

public class ngui : MonoBehaviour
{
    /// <summary>
    /// Root view that receives the Ui context in Awake; it must be assigned before Awake runs.
    /// </summary>
    public NguiRootContext View;

    public static Ui gui;

    /// <summary>
    /// Rank names indexed directly by the player's level in Update, so there must be an entry for
    /// every level value.
    /// </summary>
    public string[] leavelString;

    private static ngui thisScript;

    /// <summary>
    /// The guard stops a second ngui instance from replacing gui and rebinding the view; that
    /// instance still runs Update against the same shared context.
    /// </summary>
    private void Awake()
    {
        if (thisScript == null)
        {
            thisScript = this;
            gui = new Ui();
            View.SetContext(gui);
        }
    }

    public void LoadText(string text)
    {
        gui.loadPanel.LoadText = text;
    }

    /// <summary>
    /// Switches from the loading screen to the menu: hides the load panel and inventory, and shows
    /// the button panel and both tank-select arrows.
    /// </summary>
    public void DownloadColplete()
    {
        gui.loadPanel.Visible = false;
        gui.buttonPanel.Visible = true;
        gui.inventoryPanel.Visible = false;
        gui.selectTankButton.VisibleLeft = true;
        gui.selectTankButton.VisibleRight = true;
    }

    /// <summary>
    /// Hides only these seven windows; other panels, such as buttonPanel, keep their visibility.
    /// </summary>
    public static void CloseWindows()
    {
        gui.wGame.Visible = false;
        gui.wGold.Visible = false;
        gui.optionsPanel.Visible = false;
        gui.unityPanel.Visible = false;
        gui.shopPanel.Visible = false;
        gui.inventoryPanel.Visible = false;
        gui.upgrade.Visible = false;
    }

    /// <summary>
    /// Also hides the button panel, so the menu bar goes down together with the windows.
    /// </summary>
    public static void CloseGUIMenu()
    {
        CloseWindows();
        gui.buttonPanel.Visible = false;
        gui.inventoryPanel.Visible = false;
    }

    /// <summary>
    /// Shows str on the error panel, replacing any earlier error text.
    /// </summary>
    public static void Massage(string str)
    {
        gui.errorPanel.Visible = true;
        gui.errorPanel.Error = str;
    }

    /// <summary>
    /// Appends str as its own line, indented by four spaces; for example, "hit" adds "    hit\n".
    /// </summary>
    public static void Console(string str)
    {
        gui.consolePanel.Text += "    " + str + "\n";
    }

    /// <summary>
    /// Countdown state for Update: time holds the seconds left, and displayedTime holds their mm:ss
    /// text for the button panel.
    /// </summary>
    string displayedTime = string.Empty;
    float time = 300;

    public void Update()
    {
        if (gui.buttonPanel != null && gui.buttonPanel.Visible)
        {
            gui.buttonPanel.LeavelInt = core.network.users.player.kill+"/"+core.network.users.player.nextEnemy;
            
            gui.buttonPanel.EnemyInt = parameters.ENEMY + "/" + parameters.MAXENEMY;
            // Integer arithmetic: ENEMY 3 and MAXENEMY 4 give 300/4 = 75.
            gui.buttonPanel.BateryInt = parameters.ENEMY * 100 / parameters.MAXENEMY;
            
            // Skipped at zero so the division below never runs with a zero divisor; LeavelIntInt
            // then keeps its last value.
            if (core.network.users.player.nextEnemy != 0)
            {
                // kill is a string parsed with int.Parse, which throws if it isn't numeric. The
                // division is done in integers before rounding: kill "7" with nextEnemy 3 gives
                // 700/3 = 233.
                gui.buttonPanel.LeavelIntInt = (int)Mathf.Round(int.Parse(core.network.users.player.kill) * 100 / core.network.users.player.nextEnemy);
            }
            gui.buttonPanel.LeavelString = core.network.users.player.leavel.ToString();
            gui.buttonPanel.LeavelZvanie = leavelString[core.network.users.player.leavel];

            gui.buttonPanel.EnemyString = displayedTime;

            gui.buttonPanel.Gold = parameters.PLAYER_GOLD.ToString();
            gui.buttonPanel.Platinum = parameters.PLAYER_PLATINUM.ToString();
        }
        // Refreshed whenever the panel exists, visible or not, with HP and guard truncated to
        // whole numbers.
        if (gui.gamePanel != null)
        {
            gui.gamePanel.HP = ((int)parameters.currentHp).ToString();
            gui.gamePanel.Guard = ((int)parameters.currentGuard).ToString();
        }

        // The clock only runs while enemies are below the maximum; at the maximum it shows 00:00
        // and time stays still.
        if (parameters.ENEMY < parameters.MAXENEMY)
        {
            time -= Time.deltaTime;
            displayedTime = TimeFormated(time);
        }
        else
        {
            displayedTime = "00:00";
        }
        

        // Once the countdown reaches zero it is held at 0. If enemies are still below the maximum,
        // GetPlayerEnemy runs as a coroutine on the network actions object and the clock restarts
        // at 300 seconds. Otherwise it waits at 0 and fires on the first frame that ENEMY drops
        // below MAXENEMY.
        if (time <= 0)
        {
            time = 0;
            

            if (parameters.ENEMY < parameters.MAXENEMY)
            {
                core.network.actions.StartCoroutine(core.network.actions.GetPlayerEnemy());
                time = 300;
            }
        }
    }

    /// <summary>
    /// Formats seconds as mm:ss, padding single digits with a zero: 125.7 gives minutes 2 and
    /// seconds floor(5.7) = 5, so "02:05".
    /// </summary>
    private static string TimeFormated(float timeout)
    {
        int minuts = (int)Mathf.Floor(timeout / 60);
        string str_minuts = minuts.ToString();
        string str_seconds = Mathf.Floor(timeout - minuts * 60).ToString();

        if (str_minuts.Length == 1)
        {
            str_minuts = "0" + str_minuts;
        }

        if (str_seconds.Length == 1)
        {
            str_seconds = "0" + str_seconds;
        }

        return str_minuts + ":" + str_seconds;
    }
}

/// <summary>
/// Root data context: every panel and list the views bind to, built by the constructor.
/// </summary>
public class Ui : Context
{
    #region Panels

    public LoadPanel loadPanel { get; private set; }
    public ButtonPanel buttonPanel { get; private set; }
    public WGold wGold { get; private set; }
    public WGame wGame { get; private set; }

    public InventoryPanel inventoryPanel { get; private set; }
    public Options optionsPanel { get; private set; }
    public Bonus bonusPanel { get; private set; }
    public ErrorPanel errorPanel { get; private set; }
    public ShopPanel shopPanel { get; private set; }
    public RecordPanel recordPanel { get; private set; }
    public UnityPanel unityPanel { get; private set; }
    public ConsolePanel consolePanel { get; private set; }
    public ScorePanel scorePanel { get; private set; }
    public BuyPanel buyPanel { get; set; }
    public GamePanel gamePanel { get; private set; }
    public FirstGamePanel firstGamePanel { get; private set; }
    public SelectTankButton selectTankButton { get; private set; }
    public Rashod rashod { get; private set; }
    public BuyRashodPanel buyRashodPanel { get; private set; }
    public Upgrade upgrade { get; private set; }

    #endregion

    #region Contexts

    private readonly Collection<GRoom> _privateRoomList = new Collection<GRoom>(false);
    private readonly Collection<Inventory> _privateInventory = new Collection<Inventory>(false);
    private readonly Collection<GuiPlayer> _privateGuiPlayerList1 = new Collection<GuiPlayer>(false);
    private readonly Collection<GuiPlayer> _privateGuiPlayerList2 = new Collection<GuiPlayer>(false);
    private readonly Collection<ShopGUI> _privateShop = new Collection<ShopGUI>(false);

    public Collection<GRoom> RoomList
    {
        get { return _privateRoomList; }
    }

    public Collection<Inventory> Inventory
    {
        get { return _privateInventory; }
    }

    public Collection<GuiPlayer> GuiPlayerList1
    {
        get { return _privateGuiPlayerList1; }
    }

    public Collection<GuiPlayer> GuiPlayerList2
    {
        get { return _privateGuiPlayerList2; }
    }

    public Collection<ShopGUI> Shop
    {
        get { return _privateShop; }
    }

    private readonly Property<string> _privateOnlineProperty = new Property<string>();

    public Property<string> OnlineProperty
    {
        get { return _privateOnlineProperty; }
    }

    public string Online
    {
        get { return OnlineProperty.GetValue(); }
        set { OnlineProperty.SetValue(value); }
    }

    private readonly Property<string> _privateTopLabelGameProperty = new Property<string>();

    public Property<string> TopLabelGameProperty
    {
        get { return _privateTopLabelGameProperty; }
    }

    public string TopLabelGame
    {
        get { return TopLabelGameProperty.GetValue(); }
        set { TopLabelGameProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateVisibleButtonFriendProperty = new Property<bool>();

    public Property<bool> VisibleButtonFriendProperty
    {
        get { return _privateVisibleButtonFriendProperty; }
    }

    public bool VisibleButtonFriend
    {
        get { return VisibleButtonFriendProperty.GetValue(); }
        set { VisibleButtonFriendProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateJosticVisibleProperty = new Property<bool>();
    public Property<bool> JosticVisibleProperty
    {
        get { return _privateJosticVisibleProperty; }
    }

    public bool JosticVisible
    {
        get { return JosticVisibleProperty.GetValue(); }
        set { JosticVisibleProperty.SetValue(value); }
    }

    /// <summary>
    /// Logs the click, then calls InviteFriend on core.network.sapi.
    /// </summary>
    public void ClickFriend()
    {
        Debug.Log("Invite");
        core.network.sapi.InviteFriend();
    }

    #endregion

    /// <summary>
    /// Sets the starting visibility: the loading panel shows with its initial text, while the
    /// options, first-game, game and score panels start hidden and the menu group starts shown.
    /// </summary>
    public Ui()
    {
        loadPanel = new LoadPanel
        {
            LoadText = "Загрузка",
            Visible = true,
        };

        buttonPanel = new ButtonPanel();
        wGold = new WGold();
        wGame = new WGame();

        inventoryPanel = new InventoryPanel();
        optionsPanel = new Options {Visible = false};
        
        bonusPanel = new Bonus();
        errorPanel = new ErrorPanel();
        shopPanel = new ShopPanel();
        recordPanel = new RecordPanel();
        unityPanel = new UnityPanel();
        consolePanel = new ConsolePanel();
        scorePanel = new ScorePanel();
        buyPanel = new BuyPanel();
        gamePanel = new GamePanel();

        firstGamePanel = new FirstGamePanel
        {
            Visible = false,
            
        };

        gamePanel.Visible = false;

        scorePanel.Visible = false;
        buttonPanel.MenuVisible = true;
        selectTankButton = new SelectTankButton();

        buyRashodPanel = new BuyRashodPanel();

        rashod = new Rashod();

        upgrade = new Upgrade();

        // The joystick flag is set only on Android; elsewhere it keeps the property's default.
        if (Application.platform == RuntimePlatform.Android)
            JosticVisible = true;  
    }
}

/// <summary>
/// One bindable row of a player list, holding name, kills and deaths as text; Ui holds two such
/// lists.
/// </summary>
public class GuiPlayer : Context
{
    private readonly Property<string> _privatePlayerNameProperty = new Property<string>();

    public Property<string> PlayerNameProperty
    {
        get { return _privatePlayerNameProperty; }
    }

    public string PlayerName 
    {
        get { return PlayerNameProperty.GetValue(); }
        set { PlayerNameProperty.SetValue(value); }
    }

    private readonly Property<string> _privateKillsProperty = new Property<string>();

    public Property<string> KillsProperty
    {
        get { return _privateKillsProperty; }
    }

    public string Kills
    {
        get { return KillsProperty.GetValue(); }
        set { KillsProperty.SetValue(value); }
    }

    private readonly Property<string> _privateDeathsProperty = new Property<string>();

    public Property<string> DeathsProperty
    {
        get { return _privateDeathsProperty; }
    }

    public string Deaths
    {
        get { return DeathsProperty.GetValue(); }
        set { DeathsProperty.SetValue(value); }
    }

    public GuiPlayer(){}
}
