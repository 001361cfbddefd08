/*
 * Drives a garage tank browser: Left and Right step the static mCurrentProfile index and call
 * TankSelected, which reads that tank's row from core.excel.paramList and writes stat values,
 * next-step gains, prices, required levels, colours and visibility flags into ngui.gui.upgrade,
 * buyPanel and rashod. Only a bought tank is committed to currentProfile, tank and id. LateUpdate,
 * on level 0 while rotateCamera is set, moves the main camera toward the browsed tank's camera
 * node. The selection fields are static, so they are shared across instances.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Script that handles the selection of the different tank models in the garage.
/// </summary>
public class SelectTank: MonoBehaviour
{
    /// <summary>
    /// Within this class, assigned only in TankSelected's bought branch, together with id.
    /// </summary>
    public static GameObject tank;
    public static int id;
    /// <summary>
    /// Indexed in parallel with core.excel.paramList, so entry i must describe the same tank as row
    /// i, and both need an entry at mCurrentProfile.
    /// </summary>
    public List<Tank> tanks = new List<Tank>();
    public static bool rotateCamera = false;
    /// <summary>
    /// Index of the browsed tank; Left and Right keep it within 0 to tanks.Count - 1.
    /// </summary>
    public static int mCurrentProfile = 0;
    /// <summary>
    /// Index of the last bought tank committed by TankSelected; Start copies it into
    /// mCurrentProfile, so browsing begins from it.
    /// </summary>
    public static int currentProfile = 0;
    public static List<int> tankList = new List<int>();

    // Use this for initialization
    void Start()
    {
        mCurrentProfile = currentProfile;
    }

    /// <summary>
    /// Unity calls LateUpdate after all Update calls, so this camera move follows any Update-time
    /// changes that frame.
    /// </summary>
    void LateUpdate()
    {
        if (Application.loadedLevel == 0)
        {
            //This rotates the main camera to closeup on the selected tank.
            if (rotateCamera)
            {
                GameObject mainCamera = MainCamera.main.gameObject;
                // Targets use mCurrentProfile rather than currentProfile, so the camera follows
                // the browsed tank even when it is not bought; each frame passes the already-moved
                // pose back in with factor 0.1f.
                mainCamera.transform.position = Interpolation.Linear(mainCamera.transform.position, tanks[mCurrentProfile].cameraNode.transform.position, 0.1f);
                mainCamera.transform.rotation = Interpolation.Linear(mainCamera.transform.rotation, tanks[mCurrentProfile].cameraNode.transform.rotation, 0.1f);
            }
        }
    }

    /// <summary>
    /// Percent gain per upgrade step, indexed by upgrade level; levels must stay within 0 to 4 or
    /// SummPersent and the Upgrade values index past the end.
    /// </summary>
    int[] upgradePersent = { 3, 2, 2, 2, 5 };

    /// <summary>
    /// Adds persent[0] through persent[upgrade] inclusive, so level 0 already counts 3; level 2
    /// gives 3 + 2 + 2 = 7, level 4 gives 14, and a negative level returns 0.
    /// </summary>
    int SummPersent(int upgrade, int[] persent)
    {
        int sum = 0;
        for (int i = 0; i <= upgrade; i++)
        {
            sum += persent[i];
        }
        return sum;
    }
    /// <summary>
    /// Refreshes every upgrade and buy field for the tank at mCurrentProfile; Left and Right call
    /// it after each step.
    /// </summary>
    public void TankSelected()
    {
        // With no rows, nothing is written and the selection is not committed.
        if (core.excel.paramList.Count == 0)
        {
            return;
        }

        // Reload is float and shrinks with upgrades: base 2.5 at level 1 gives 2.5 - 2.5 * 5 / 100
        // = 2.375. float.Parse follows the current culture's decimal separator.
        ngui.gui.upgrade.Reload = (float.Parse((string)((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])["reload"]) -
            float.Parse((string)((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])["reload"]) * SummPersent(tanks[mCurrentProfile].reload, upgradePersent) / 100).ToString();
        // Next-step gain is the base times upgradePersent at the current level: 2.5 at level 1
        // gives 2.5 * 2 / 100 = 0.05.
        ngui.gui.upgrade.UpgradeReload = (float.Parse((string)((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])["reload"]) * upgradePersent[tanks[mCurrentProfile].reload] / 100).ToString();
        // Upgrade prices are two thirds of price1 or price2 in integer math, truncating: 300 gives
        // 200, 100 gives 66.
        ngui.gui.upgrade.BaksReload = (GetInt("price1")*2/3).ToString();
        ngui.gui.upgrade.PlatinumReload = (int.Parse((string)((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])["price2"]) * 2 / 3).ToString();
        // Required level is the row's level plus the upgrade level, e.g. 5 + 2 = 7, stored as text
        // that SetColor parses again.
        ngui.gui.upgrade.BaksLeavelReload = (int.Parse((string)((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])["level"]) + tanks[mCurrentProfile].reload).ToString();
        // Integer stats grow by the summed percent, truncated: max 50 at level 2 gives 50 + 350 /
        // 100 = 53.
        ngui.gui.upgrade.Max = (GetInt("max") + GetInt("max") * SummPersent(tanks[mCurrentProfile].max, upgradePersent) / 100).ToString();
        ngui.gui.upgrade.UpgradeMax = (int.Parse((string)((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])["max"]) * upgradePersent[tanks[mCurrentProfile].max] / 100).ToString();
        ngui.gui.upgrade.BaksMax = (int.Parse((string)((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])["price1"]) * 2 / 3).ToString();
        ngui.gui.upgrade.PlatinumMax = (int.Parse((string)((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])["price2"]) * 2 / 3).ToString();
        ngui.gui.upgrade.BaksLeavelMax = (int.Parse((string)((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])["level"]) + tanks[mCurrentProfile].max).ToString();
        // Min, Guard, Speed and Hp repeat the Max pattern, each from its own column.
        ngui.gui.upgrade.Min = (GetInt("min") + GetInt("min") * SummPersent(tanks[mCurrentProfile].min, upgradePersent) / 100).ToString();
        ngui.gui.upgrade.UpgradeMin = (int.Parse((string)((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])["min"]) * upgradePersent[tanks[mCurrentProfile].min] / 100).ToString();
        ngui.gui.upgrade.BaksMin = (int.Parse((string)((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])["price1"]) * 2 / 3).ToString();
        ngui.gui.upgrade.PlatinumMin = (int.Parse((string)((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])["price2"]) * 2 / 3).ToString();
        ngui.gui.upgrade.BaksLeavelMin = (int.Parse((string)((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])["level"]) + tanks[mCurrentProfile].min).ToString();
        ngui.gui.upgrade.Guard = (GetInt("guard") + GetInt("guard") * SummPersent(tanks[mCurrentProfile].guard, upgradePersent) / 100).ToString();
        ngui.gui.upgrade.UpgradeGuard = (int.Parse((string)((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])["guard"]) * upgradePersent[tanks[mCurrentProfile].guard] / 100).ToString();
        ngui.gui.upgrade.BaksGuard = (int.Parse((string)((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])["price1"]) * 2 / 3).ToString();
        ngui.gui.upgrade.PlatinumGuard = (int.Parse((string)((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])["price2"]) * 2 / 3).ToString();
        ngui.gui.upgrade.BaksLeavelGuard = (int.Parse((string)((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])["level"]) + tanks[mCurrentProfile].guard).ToString();
        ngui.gui.upgrade.Speed = (GetInt("speed") + GetInt("speed") * SummPersent(tanks[mCurrentProfile].speed, upgradePersent) / 100).ToString();
        ngui.gui.upgrade.UpgradeSpeed = (int.Parse((string)((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])["speed"]) * upgradePersent[tanks[mCurrentProfile].speed] / 100).ToString();
        ngui.gui.upgrade.BaksSpeed = (int.Parse((string)((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])["price1"]) * 2/3).ToString();
        ngui.gui.upgrade.PlatinumSpeed = (int.Parse((string)((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])["price2"]) * 2 / 3).ToString();
        ngui.gui.upgrade.BaksLeavelSpeed = (int.Parse((string)((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])["level"]) + tanks[mCurrentProfile].speed).ToString();
        ngui.gui.upgrade.Hp = (GetInt("hp") + GetInt("hp") * SummPersent(tanks[mCurrentProfile].hp, upgradePersent) / 100).ToString();
        ngui.gui.upgrade.UpgradeHp = (int.Parse((string)((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])["hp"]) * upgradePersent[tanks[mCurrentProfile].hp] / 100).ToString();
        ngui.gui.upgrade.BaksHp = (int.Parse((string)((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])["price1"]) * 2 / 3).ToString();
        ngui.gui.upgrade.PlatinumHp = (int.Parse((string)((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])["price2"]) * 2 / 3).ToString();
        ngui.gui.upgrade.BaksLeavelHp = (int.Parse((string)((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])["level"]) + tanks[mCurrentProfile].hp).ToString();

        // Prices here are the raw Hashtable values via ToString, not the two-thirds upgrade
        // prices.
        ngui.gui.buyPanel.Id = mCurrentProfile;
        ngui.gui.buyPanel.Visible = !tanks[mCurrentProfile].bought;
        ngui.gui.buyPanel.Price1 = ((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])["price1"].ToString();
        ngui.gui.buyPanel.Price2 = ((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])["price2"].ToString();

        // Must follow the BaksLeavel assignments, since SetColor parses them; earlier it would
        // colour against the previous tank's levels.
        ngui.gui.upgrade.ColorReload = SetColor(ngui.gui.upgrade.BaksLeavelReload);
        ngui.gui.upgrade.ColorMax = SetColor(ngui.gui.upgrade.BaksLeavelMax);
        ngui.gui.upgrade.ColorMin = SetColor(ngui.gui.upgrade.BaksLeavelMin);
        ngui.gui.upgrade.ColorGuard = SetColor(ngui.gui.upgrade.BaksLeavelGuard);
        ngui.gui.upgrade.ColorSpeed = SetColor(ngui.gui.upgrade.BaksLeavelSpeed);
        ngui.gui.upgrade.ColorHp = SetColor(ngui.gui.upgrade.BaksLeavelHp);

        ngui.gui.upgrade.VisibleUpgrade = tanks[mCurrentProfile].bought;
        ngui.gui.upgrade.VisibleReload = GetVisible(tanks[mCurrentProfile].reload, upgradePersent, tanks[mCurrentProfile].bought, false);
        ngui.gui.upgrade.VisibleBaksReload = GetVisible(tanks[mCurrentProfile].reload, upgradePersent, tanks[mCurrentProfile].bought, true);
        ngui.gui.upgrade.VisibleMax = GetVisible(tanks[mCurrentProfile].max, upgradePersent, tanks[mCurrentProfile].bought, false);
        ngui.gui.upgrade.VisibleBaksMax = GetVisible(tanks[mCurrentProfile].max, upgradePersent, tanks[mCurrentProfile].bought, true);
        ngui.gui.upgrade.VisibleMin = GetVisible(tanks[mCurrentProfile].min, upgradePersent, tanks[mCurrentProfile].bought, false);
        ngui.gui.upgrade.VisibleBaksMin = GetVisible(tanks[mCurrentProfile].min, upgradePersent, tanks[mCurrentProfile].bought, true);
        ngui.gui.upgrade.VisibleGuard = GetVisible(tanks[mCurrentProfile].guard, upgradePersent, tanks[mCurrentProfile].bought, false);
        ngui.gui.upgrade.VisibleBaksGuard = GetVisible(tanks[mCurrentProfile].guard, upgradePersent, tanks[mCurrentProfile].bought, true);
        ngui.gui.upgrade.VisibleSpeed = GetVisible(tanks[mCurrentProfile].speed, upgradePersent, tanks[mCurrentProfile].bought, false);
        ngui.gui.upgrade.VisibleBaksSpeed = GetVisible(tanks[mCurrentProfile].speed, upgradePersent, tanks[mCurrentProfile].bought, true);
        ngui.gui.upgrade.VisibleHp = GetVisible(tanks[mCurrentProfile].hp, upgradePersent, tanks[mCurrentProfile].bought, false);
        ngui.gui.upgrade.VisibleBaksHp = GetVisible(tanks[mCurrentProfile].hp, upgradePersent, tanks[mCurrentProfile].bought, true);

        // Browsing an unowned tank leaves the previously committed tank, currentProfile and id
        // untouched.
        if (tanks[mCurrentProfile].bought)
        {
            currentProfile = mCurrentProfile;
            tank = tanks[currentProfile].tank;
            id = mCurrentProfile;
            ngui.gui.rashod.Visible = true;
        }
        else
        {
            ngui.gui.rashod.Visible = false;
        }
    }

    /// <summary>
    /// int.Parse throws when the key is missing, which yields null, or the text is not numeric.
    /// </summary>
    private int GetInt(string prameters)
    {
        return int.Parse((string)((System.Collections.Hashtable)core.excel.paramList[mCurrentProfile])[prameters]);
    }

    /// <summary>
    /// Hidden for unowned tanks. Baks rows show while upgradeLevel is below 3; other rows while it
    /// is below persent.Length - 1, that is up to 3.
    /// </summary>
    private bool GetVisible(int upgradeLevel, int[] persent, bool isBought, bool isBaks)
    {        
        if (!isBought)
        {
            return false;
        }
        if (isBaks)
        {
            if (upgradeLevel < 3)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        if (upgradeLevel < persent.Length - 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Player leavel 6 against required 7 gives red; 7 or more gives green.
    /// </summary>
    private Color SetColor(string level)
    {
        if (core.network.users.player.leavel >= int.Parse(level))
        {
            return Color.green;
        }
        else
        {
            return Color.red;
        }
    }

    /// <summary>
    /// Moves the selection to the previous tank.
    /// </summary>
    public void Left()
    {
        if (mCurrentProfile > 0)
        {
            mCurrentProfile--;
            TankSelected();
        }
    }
    /// <summary>
    /// Moves the selection to the next tank.
    /// </summary>
    void Right()
    {
        // The bound comes from tanks, not paramList, so paramList needs at least as many rows as
        // tanks.
        if (mCurrentProfile < tanks.Count - 1)
        {
            mCurrentProfile++;
            TankSelected();
        }
    }
}
