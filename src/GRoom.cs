/*
 * Holds three strings, Name, Players and Conect, as bindable Properties; each readonly field is
 * exposed both as its Property and as a plain string that reads and writes through it.
 */
using EZData;

public class GRoom : Context
{
    /// <summary>
    /// Nothing ties the three values together: each is set on its own, and no method here changes
    /// them.
    /// </summary>
    private readonly Property<string> _privateNameProperty = new Property<string>();
    private readonly Property<string> _privatePlayersProperty = new Property<string>();
    private readonly Property<string> _privateConectProperty = new Property<string>();

    #region Name
    public Property<string> NameProperty { get { return _privateNameProperty; } } 
    public string Name { get { return NameProperty.GetValue(); }  set { NameProperty.SetValue(value); } }
    #endregion

    #region Players
    public Property<string> PlayersProperty { get { return _privatePlayersProperty; } } 
    public string Players { get { return PlayersProperty.GetValue(); }  set { PlayersProperty.SetValue(value); } }
    #endregion

    #region Conect
    public Property<string> ConectProperty { get { return _privateConectProperty; } } 
    public string Conect { get { return ConectProperty.GetValue(); }  set { ConectProperty.SetValue(value); } }
    #endregion
}
