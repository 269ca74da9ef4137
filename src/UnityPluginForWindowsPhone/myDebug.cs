/*
 * Debug hook called by the networking code, whose mDebug does nothing.
 */
namespace UnityPluginForWindowsPhone
{
	public class myDebug
	{
		public myDebug()
		{
		}

		public static void mDebug(int level, string text)
		{
			if (level == 1)
			{
			}
		}
	}
}
