/// <summary>
/// JessicaView comes first, so default(StateCamera) is JessicaView, not None.
/// </summary>
public enum StateCamera
{
    JessicaView,
    None,
}
