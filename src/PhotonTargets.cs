/// <summary>
/// Five target choices; All is 0 and the two buffered variants are 3 and 4.
/// </summary>
public enum PhotonTargets
{
    All = 0,
    AllBuffered = 3,
    MasterClient = 2,
    Others = 1,
    OthersBuffered = 4
}
