/// <summary>
/// Internal enum with default numbering: CreateGame 0, JoinGame 1, JoinRandomGame 2.
/// </summary>
internal enum JoinType
{
    CreateGame,
    JoinGame,
    JoinRandomGame
}
