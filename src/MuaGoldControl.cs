/// <summary>
/// The gold purchase screen; inmuagold is set while it is open.
/// </summary>
public class MuaGoldControl
{
	public static bool inmuagold;
}
