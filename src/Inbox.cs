/// <summary>
/// The inbox; deletethongtin holds the deleted announcement ids, colon-separated.
/// </summary>
public class Inbox
{
	public static string deletethongtin = "0";
}
