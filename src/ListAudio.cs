using System.Collections.Generic;

/// <summary>
/// The sounds asked for, by number, for the audio player to play in turn, and the background
/// music's volume.
/// </summary>
public class ListAudio
{
	public static List<string> numsound = new List<string>();
	public static float volumebackground = 1f;
}
