/*
 * Holds the values an upgrade view can bind to: two flags, then six groups, Reload, Max, Min,
 * Guard, Speed and Hp, each with the same eight members in the same order, five strings, one Color
 * and two flags. Each value lives in a private readonly Property; the XProperty accessor hands out
 * that object and the X accessor reads or writes its value through GetValue and SetValue. The
 * class runs no logic of its own, so every value comes from code that sets these properties.
 */
using EZData;
using UnityEngine;

public class Upgrade : Context
{
    /// <summary>
    /// Two flags outside the groups; nothing here links Visible to VisibleUpgrade, so each must be
    /// set on its own.
    /// </summary>
    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();
    private readonly Property<bool> _privateVisibleUpgradeProperty = new Property<bool>();
    /// <summary>
    /// The Reload group starts with five strings, Reload, UpgradeReload, BaksReload, PlatinumReload
    /// and BaksLeavelReload, then ColorReload and the two flags; each later group repeats this
    /// layout with its own suffix.
    /// </summary>
    private readonly Property<string> _privateReloadProperty = new Property<string>();
    private readonly Property<string> _privateUpgradeReloadProperty = new Property<string>();
    private readonly Property<string> _privateBaksReloadProperty = new Property<string>();
    private readonly Property<string> _privatePlatinumReloadProperty = new Property<string>();
    private readonly Property<string> _privateBaksLeavelReloadProperty = new Property<string>();
    private readonly Property<Color> _privateColorReloadProperty = new Property<Color>();
    private readonly Property<bool> _privateVisibleReloadProperty = new Property<bool>();
    private readonly Property<bool> _privateVisibleBaksReloadProperty = new Property<bool>();
    /// <summary>
    /// The Max group keeps exactly the Reload order, so adding another group means copying one
    /// block of eight fields and its eight regions with a new suffix.
    /// </summary>
    private readonly Property<string> _privateMaxProperty = new Property<string>();
    private readonly Property<string> _privateUpgradeMaxProperty = new Property<string>();
    private readonly Property<string> _privateBaksMaxProperty = new Property<string>();
    private readonly Property<string> _privatePlatinumMaxProperty = new Property<string>();
    private readonly Property<string> _privateBaksLeavelMaxProperty = new Property<string>();
    private readonly Property<Color> _privateColorMaxProperty = new Property<Color>();
    private readonly Property<bool> _privateVisibleMaxProperty = new Property<bool>();
    private readonly Property<bool> _privateVisibleBaksMaxProperty = new Property<bool>();
    /// <summary>
    /// The Min group's strings are stored as given, with no parsing, so any number must be turned
    /// into text by the caller before it is set.
    /// </summary>
    private readonly Property<string> _privateMinProperty = new Property<string>();
    private readonly Property<string> _privateUpgradeMinProperty = new Property<string>();
    private readonly Property<string> _privateBaksMinProperty = new Property<string>();
    private readonly Property<string> _privatePlatinumMinProperty = new Property<string>();
    private readonly Property<string> _privateBaksLeavelMinProperty = new Property<string>();
    private readonly Property<Color> _privateColorMinProperty = new Property<Color>();
    private readonly Property<bool> _privateVisibleMinProperty = new Property<bool>();
    private readonly Property<bool> _privateVisibleBaksMinProperty = new Property<bool>();
    /// <summary>
    /// Like every field here, the Guard fields are readonly, so the Property a binding got from
    /// GuardProperty is the same one that later writes reach.
    /// </summary>
    private readonly Property<string> _privateGuardProperty = new Property<string>();
    private readonly Property<string> _privateUpgradeGuardProperty = new Property<string>();
    private readonly Property<string> _privateBaksGuardProperty = new Property<string>();
    private readonly Property<string> _privatePlatinumGuardProperty = new Property<string>();
    private readonly Property<string> _privateBaksLeavelGuardProperty = new Property<string>();
    private readonly Property<Color> _privateColorGuardProperty = new Property<Color>();
    private readonly Property<bool> _privateVisibleGuardProperty = new Property<bool>();
    private readonly Property<bool> _privateVisibleBaksGuardProperty = new Property<bool>();
    /// <summary>
    /// Each Speed field is created once by its field initializer when the context is built, so the
    /// Property exists before any accessor is used.
    /// </summary>
    private readonly Property<string> _privateSpeedProperty = new Property<string>();
    private readonly Property<string> _privateUpgradeSpeedProperty = new Property<string>();
    private readonly Property<string> _privateBaksSpeedProperty = new Property<string>();
    private readonly Property<string> _privatePlatinumSpeedProperty = new Property<string>();
    private readonly Property<string> _privateBaksLeavelSpeedProperty = new Property<string>();
    private readonly Property<Color> _privateColorSpeedProperty = new Property<Color>();
    private readonly Property<bool> _privateVisibleSpeedProperty = new Property<bool>();
    private readonly Property<bool> _privateVisibleBaksSpeedProperty = new Property<bool>();
    /// <summary>
    /// Hp is the last of the six groups: 2 flags plus 6 groups of 8 gives the 50 Properties of this
    /// class.
    /// </summary>
    private readonly Property<string> _privateHpProperty = new Property<string>();
    private readonly Property<string> _privateUpgradeHpProperty = new Property<string>();
    private readonly Property<string> _privateBaksHpProperty = new Property<string>();
    private readonly Property<string> _privatePlatinumHpProperty = new Property<string>();
    private readonly Property<string> _privateBaksLeavelHpProperty = new Property<string>();
    private readonly Property<Color> _privateColorHpProperty = new Property<Color>();
    private readonly Property<bool> _privateVisibleHpProperty = new Property<bool>();
    private readonly Property<bool> _privateVisibleBaksHpProperty = new Property<bool>();

    #region Visible
    /// <summary>
    /// The Property accessor never creates anything; it returns the one readonly field each time,
    /// so a caller may hold on to the result.
    /// </summary>
    public Property<bool> VisibleProperty { get { return _privateVisibleProperty; } } 
    /// <summary>
    /// The value accessor keeps no copy: each get calls GetValue and each set calls SetValue, so a
    /// read right after a write sees what the Property holds.
    /// </summary>
    public bool Visible { get { return VisibleProperty.GetValue(); }  set { VisibleProperty.SetValue(value); } }
    #endregion

    #region VisibleUpgrade
    public Property<bool> VisibleUpgradeProperty { get { return _privateVisibleUpgradeProperty; } } 
    public bool VisibleUpgrade { get { return VisibleUpgradeProperty.GetValue(); }  set { VisibleUpgradeProperty.SetValue(value); } }
    #endregion

    #region Reload
    /// <summary>
    /// Reload is text, not a number; the class itself does no conversion or check on what is passed
    /// to the setter.
    /// </summary>
    public Property<string> ReloadProperty { get { return _privateReloadProperty; } } 
    public string Reload { get { return ReloadProperty.GetValue(); }  set { ReloadProperty.SetValue(value); } }
    #endregion

    #region UpgradeReload
    /// <summary>
    /// UpgradeReload and the strings after it are separate Properties; changing one never updates
    /// another.
    /// </summary>
    public Property<string> UpgradeReloadProperty { get { return _privateUpgradeReloadProperty; } } 
    public string UpgradeReload { get { return UpgradeReloadProperty.GetValue(); }  set { UpgradeReloadProperty.SetValue(value); } }
    #endregion

    #region BaksReload
    public Property<string> BaksReloadProperty { get { return _privateBaksReloadProperty; } } 
    public string BaksReload { get { return BaksReloadProperty.GetValue(); }  set { BaksReloadProperty.SetValue(value); } }
    #endregion

    #region PlatinumReload
    public Property<string> PlatinumReloadProperty { get { return _privatePlatinumReloadProperty; } } 
    public string PlatinumReload { get { return PlatinumReloadProperty.GetValue(); }  set { PlatinumReloadProperty.SetValue(value); } }
    #endregion

    #region BaksLeavelReload
    public Property<string> BaksLeavelReloadProperty { get { return _privateBaksLeavelReloadProperty; } } 
    /// <summary>
    /// Each value accessor reaches its field only through the matching Property accessor, so
    /// renaming a Property accessor means updating its value accessor too, and the compiler reports
    /// one that is missed.
    /// </summary>
    public string BaksLeavelReload { get { return BaksLeavelReloadProperty.GetValue(); }  set { BaksLeavelReloadProperty.SetValue(value); } }
    #endregion

    #region ColorReload
    public Property<Color> ColorReloadProperty { get { return _privateColorReloadProperty; } } 
    /// <summary>
    /// Color is a struct, so ColorReload hands back a copy: editing its r, g, b or a changes
    /// nothing here until the whole color is assigned back through the setter.
    /// </summary>
    public Color ColorReload { get { return ColorReloadProperty.GetValue(); }  set { ColorReloadProperty.SetValue(value); } }
    #endregion

    #region VisibleReload
    public Property<bool> VisibleReloadProperty { get { return _privateVisibleReloadProperty; } } 
    /// <summary>
    /// VisibleReload and VisibleBaksReload are two separate flags; setting one has no effect on the
    /// other or on Visible.
    /// </summary>
    public bool VisibleReload { get { return VisibleReloadProperty.GetValue(); }  set { VisibleReloadProperty.SetValue(value); } }
    #endregion

    #region VisibleBaksReload
    public Property<bool> VisibleBaksReloadProperty { get { return _privateVisibleBaksReloadProperty; } } 
    public bool VisibleBaksReload { get { return VisibleBaksReloadProperty.GetValue(); }  set { VisibleBaksReloadProperty.SetValue(value); } }
    #endregion

    #region Max
    public Property<string> MaxProperty { get { return _privateMaxProperty; } } 
    /// <summary>
    /// All Property accessors are get-only, so code outside the class can change the value a
    /// Property holds but cannot swap the Property object itself.
    /// </summary>
    public string Max { get { return MaxProperty.GetValue(); }  set { MaxProperty.SetValue(value); } }
    #endregion

    #region UpgradeMax
    public Property<string> UpgradeMaxProperty { get { return _privateUpgradeMaxProperty; } } 
    public string UpgradeMax { get { return UpgradeMaxProperty.GetValue(); }  set { UpgradeMaxProperty.SetValue(value); } }
    #endregion

    #region BaksMax
    public Property<string> BaksMaxProperty { get { return _privateBaksMaxProperty; } } 
    public string BaksMax { get { return BaksMaxProperty.GetValue(); }  set { BaksMaxProperty.SetValue(value); } }
    #endregion

    #region PlatinumMax
    public Property<string> PlatinumMaxProperty { get { return _privatePlatinumMaxProperty; } } 
    /// <summary>
    /// The fields are instance fields, not static, so two Upgrade contexts each have their own
    /// Properties and never share a value.
    /// </summary>
    public string PlatinumMax { get { return PlatinumMaxProperty.GetValue(); }  set { PlatinumMaxProperty.SetValue(value); } }
    #endregion

    #region BaksLeavelMax
    public Property<string> BaksLeavelMaxProperty { get { return _privateBaksLeavelMaxProperty; } } 
    public string BaksLeavelMax { get { return BaksLeavelMaxProperty.GetValue(); }  set { BaksLeavelMaxProperty.SetValue(value); } }
    #endregion

    #region ColorMax
    public Property<Color> ColorMaxProperty { get { return _privateColorMaxProperty; } } 
    /// <summary>
    /// ColorMax is a copy on every read as well; a color set here does not affect ColorReload or
    /// any other group's color.
    /// </summary>
    public Color ColorMax { get { return ColorMaxProperty.GetValue(); }  set { ColorMaxProperty.SetValue(value); } }
    #endregion

    #region VisibleMax
    public Property<bool> VisibleMaxProperty { get { return _privateVisibleMaxProperty; } } 
    public bool VisibleMax { get { return VisibleMaxProperty.GetValue(); }  set { VisibleMaxProperty.SetValue(value); } }
    #endregion

    #region VisibleBaksMax
    public Property<bool> VisibleBaksMaxProperty { get { return _privateVisibleBaksMaxProperty; } } 
    /// <summary>
    /// VisibleMax and VisibleBaksMax are set independently; nothing in the class derives one flag
    /// from a string or from the other flag.
    /// </summary>
    public bool VisibleBaksMax { get { return VisibleBaksMaxProperty.GetValue(); }  set { VisibleBaksMaxProperty.SetValue(value); } }
    #endregion

    #region Min
    public Property<string> MinProperty { get { return _privateMinProperty; } } 
    public string Min { get { return MinProperty.GetValue(); }  set { MinProperty.SetValue(value); } }
    #endregion

    #region UpgradeMin
    public Property<string> UpgradeMinProperty { get { return _privateUpgradeMinProperty; } } 
    /// <summary>
    /// UpgradeMin and Min are distinct values; the class never compares them or any other pair of
    /// strings.
    /// </summary>
    public string UpgradeMin { get { return UpgradeMinProperty.GetValue(); }  set { UpgradeMinProperty.SetValue(value); } }
    #endregion

    #region BaksMin
    public Property<string> BaksMinProperty { get { return _privateBaksMinProperty; } } 
    public string BaksMin { get { return BaksMinProperty.GetValue(); }  set { BaksMinProperty.SetValue(value); } }
    #endregion

    #region PlatinumMin
    public Property<string> PlatinumMinProperty { get { return _privatePlatinumMinProperty; } } 
    public string PlatinumMin { get { return PlatinumMinProperty.GetValue(); }  set { PlatinumMinProperty.SetValue(value); } }
    #endregion

    #region BaksLeavelMin
    public Property<string> BaksLeavelMinProperty { get { return _privateBaksLeavelMinProperty; } } 
    public string BaksLeavelMin { get { return BaksLeavelMinProperty.GetValue(); }  set { BaksLeavelMinProperty.SetValue(value); } }
    #endregion

    #region ColorMin
    public Property<Color> ColorMinProperty { get { return _privateColorMinProperty; } } 
    /// <summary>
    /// Because each group has its own color, ColorMin can be set without touching the colors of Max
    /// or Guard.
    /// </summary>
    public Color ColorMin { get { return ColorMinProperty.GetValue(); }  set { ColorMinProperty.SetValue(value); } }
    #endregion

    #region VisibleMin
    public Property<bool> VisibleMinProperty { get { return _privateVisibleMinProperty; } } 
    public bool VisibleMin { get { return VisibleMinProperty.GetValue(); }  set { VisibleMinProperty.SetValue(value); } }
    #endregion

    #region VisibleBaksMin
    public Property<bool> VisibleBaksMinProperty { get { return _privateVisibleBaksMinProperty; } } 
    public bool VisibleBaksMin { get { return VisibleBaksMinProperty.GetValue(); }  set { VisibleBaksMinProperty.SetValue(value); } }
    #endregion

    #region Guard
    public Property<string> GuardProperty { get { return _privateGuardProperty; } } 
    /// <summary>
    /// The #region lines only group each pair for folding in the editor and have no effect on how
    /// the accessors behave.
    /// </summary>
    public string Guard { get { return GuardProperty.GetValue(); }  set { GuardProperty.SetValue(value); } }
    #endregion

    #region UpgradeGuard
    public Property<string> UpgradeGuardProperty { get { return _privateUpgradeGuardProperty; } } 
    public string UpgradeGuard { get { return UpgradeGuardProperty.GetValue(); }  set { UpgradeGuardProperty.SetValue(value); } }
    #endregion

    #region BaksGuard
    public Property<string> BaksGuardProperty { get { return _privateBaksGuardProperty; } } 
    public string BaksGuard { get { return BaksGuardProperty.GetValue(); }  set { BaksGuardProperty.SetValue(value); } }
    #endregion

    #region PlatinumGuard
    public Property<string> PlatinumGuardProperty { get { return _privatePlatinumGuardProperty; } } 
    public string PlatinumGuard { get { return PlatinumGuardProperty.GetValue(); }  set { PlatinumGuardProperty.SetValue(value); } }
    #endregion

    #region BaksLeavelGuard
    public Property<string> BaksLeavelGuardProperty { get { return _privateBaksLeavelGuardProperty; } } 
    public string BaksLeavelGuard { get { return BaksLeavelGuardProperty.GetValue(); }  set { BaksLeavelGuardProperty.SetValue(value); } }
    #endregion

    #region ColorGuard
    public Property<Color> ColorGuardProperty { get { return _privateColorGuardProperty; } } 
    /// <summary>
    /// To tint only part of ColorGuard, read it, change the copy and assign it back; a partial
    /// change on the returned value never reaches the Property.
    /// </summary>
    public Color ColorGuard { get { return ColorGuardProperty.GetValue(); }  set { ColorGuardProperty.SetValue(value); } }
    #endregion

    #region VisibleGuard
    public Property<bool> VisibleGuardProperty { get { return _privateVisibleGuardProperty; } } 
    public bool VisibleGuard { get { return VisibleGuardProperty.GetValue(); }  set { VisibleGuardProperty.SetValue(value); } }
    #endregion

    #region VisibleBaksGuard
    public Property<bool> VisibleBaksGuardProperty { get { return _privateVisibleBaksGuardProperty; } } 
    public bool VisibleBaksGuard { get { return VisibleBaksGuardProperty.GetValue(); }  set { VisibleBaksGuardProperty.SetValue(value); } }
    #endregion

    #region Speed
    public Property<string> SpeedProperty { get { return _privateSpeedProperty; } } 
    /// <summary>
    /// Speed is a string like the other group values; the class keeps no numeric form of it, so any
    /// arithmetic happens in the caller before it is set.
    /// </summary>
    public string Speed { get { return SpeedProperty.GetValue(); }  set { SpeedProperty.SetValue(value); } }
    #endregion

    #region UpgradeSpeed
    public Property<string> UpgradeSpeedProperty { get { return _privateUpgradeSpeedProperty; } } 
    public string UpgradeSpeed { get { return UpgradeSpeedProperty.GetValue(); }  set { UpgradeSpeedProperty.SetValue(value); } }
    #endregion

    #region BaksSpeed
    public Property<string> BaksSpeedProperty { get { return _privateBaksSpeedProperty; } } 
    public string BaksSpeed { get { return BaksSpeedProperty.GetValue(); }  set { BaksSpeedProperty.SetValue(value); } }
    #endregion

    #region PlatinumSpeed
    public Property<string> PlatinumSpeedProperty { get { return _privatePlatinumSpeedProperty; } } 
    public string PlatinumSpeed { get { return PlatinumSpeedProperty.GetValue(); }  set { PlatinumSpeedProperty.SetValue(value); } }
    #endregion

    #region BaksLeavelSpeed
    public Property<string> BaksLeavelSpeedProperty { get { return _privateBaksLeavelSpeedProperty; } } 
    public string BaksLeavelSpeed { get { return BaksLeavelSpeedProperty.GetValue(); }  set { BaksLeavelSpeedProperty.SetValue(value); } }
    #endregion

    #region ColorSpeed
    public Property<Color> ColorSpeedProperty { get { return _privateColorSpeedProperty; } } 
    public Color ColorSpeed { get { return ColorSpeedProperty.GetValue(); }  set { ColorSpeedProperty.SetValue(value); } }
    #endregion

    #region VisibleSpeed
    public Property<bool> VisibleSpeedProperty { get { return _privateVisibleSpeedProperty; } } 
    public bool VisibleSpeed { get { return VisibleSpeedProperty.GetValue(); }  set { VisibleSpeedProperty.SetValue(value); } }
    #endregion

    #region VisibleBaksSpeed
    public Property<bool> VisibleBaksSpeedProperty { get { return _privateVisibleBaksSpeedProperty; } } 
    /// <summary>
    /// VisibleBaksSpeed is read and written only through its own Property, separate from
    /// VisibleSpeed and from the top-level Visible flag.
    /// </summary>
    public bool VisibleBaksSpeed { get { return VisibleBaksSpeedProperty.GetValue(); }  set { VisibleBaksSpeedProperty.SetValue(value); } }
    #endregion

    #region Hp
    public Property<string> HpProperty { get { return _privateHpProperty; } } 
    /// <summary>
    /// Hp follows the same pattern as the other five groups: its five strings, one color and two
    /// flags are all independent Properties.
    /// </summary>
    public string Hp { get { return HpProperty.GetValue(); }  set { HpProperty.SetValue(value); } }
    #endregion

    #region UpgradeHp
    public Property<string> UpgradeHpProperty { get { return _privateUpgradeHpProperty; } } 
    public string UpgradeHp { get { return UpgradeHpProperty.GetValue(); }  set { UpgradeHpProperty.SetValue(value); } }
    #endregion

    #region BaksHp
    public Property<string> BaksHpProperty { get { return _privateBaksHpProperty; } } 
    public string BaksHp { get { return BaksHpProperty.GetValue(); }  set { BaksHpProperty.SetValue(value); } }
    #endregion

    #region PlatinumHp
    public Property<string> PlatinumHpProperty { get { return _privatePlatinumHpProperty; } } 
    public string PlatinumHp { get { return PlatinumHpProperty.GetValue(); }  set { PlatinumHpProperty.SetValue(value); } }
    #endregion

    #region BaksLeavelHp
    public Property<string> BaksLeavelHpProperty { get { return _privateBaksLeavelHpProperty; } } 
    public string BaksLeavelHp { get { return BaksLeavelHpProperty.GetValue(); }  set { BaksLeavelHpProperty.SetValue(value); } }
    #endregion

    #region ColorHp
    public Property<Color> ColorHpProperty { get { return _privateColorHpProperty; } } 
    /// <summary>
    /// Setting ColorHp replaces the whole stored Color, since a Color is passed to SetValue by
    /// value.
    /// </summary>
    public Color ColorHp { get { return ColorHpProperty.GetValue(); }  set { ColorHpProperty.SetValue(value); } }
    #endregion

    #region VisibleHp
    public Property<bool> VisibleHpProperty { get { return _privateVisibleHpProperty; } } 
    public bool VisibleHp { get { return VisibleHpProperty.GetValue(); }  set { VisibleHpProperty.SetValue(value); } }
    #endregion

    #region VisibleBaksHp
    public Property<bool> VisibleBaksHpProperty { get { return _privateVisibleBaksHpProperty; } } 
    /// <summary>
    /// VisibleBaksHp is the last member, and the class has no method, so every change to these
    /// values comes from outside through the setters.
    /// </summary>
    public bool VisibleBaksHp { get { return VisibleBaksHpProperty.GetValue(); }  set { VisibleBaksHpProperty.SetValue(value); } }
    #endregion
}
