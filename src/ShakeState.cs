/// <summary>
/// The modes of ShakeController, in the order its Update names them. The first is the default, so a
/// new ShakeController shakes normally.
/// </summary>
public enum ShakeState
{
    normal,
    violent,
    word,
    stop
}
