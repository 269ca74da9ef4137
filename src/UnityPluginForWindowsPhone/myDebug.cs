namespace UnityPluginForWindowsPhone
{
	public class myDebug
	{
		public myDebug()
		{
		}

		/// <summary>
		/// Writes nothing for any level; level 1 reaches an empty branch.
		/// </summary>
		public static void mDebug(int i, string str)
		{
			if (i == 1)
			{
			}
		}
	}
}
