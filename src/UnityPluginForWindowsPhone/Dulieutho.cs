namespace UnityPluginForWindowsPhone
{
	/// <summary>
	/// One received chunk, as the socket gave it: part of a frame or several frames over TCP, one
	/// frame over UDP.
	/// </summary>
	public class Dulieutho
	{
		public byte[] data;

		public Dulieutho(byte[] data)
		{
			this.data = data;
		}
	}
}
