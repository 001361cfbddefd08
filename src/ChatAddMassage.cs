/// <summary>
/// Passes a string straight to ngui.Console, adding nothing to it.
/// </summary>
public class ChatAddMassage
{
    public static void Add(string str)
    {
        ngui.Console(str);
    }
}
