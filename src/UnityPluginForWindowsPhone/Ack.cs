using System;

namespace UnityPluginForWindowsPhone
{
	/// <summary>
	/// A UDP message waiting for the server's acknowledgement, with the time it was sent.
	/// </summary>
	public class Ack
	{
		public Message message;

		public DateTime time;

		public int id;

		public Ack(Message message, DateTime time, int id)
		{
			this.message = message;
			this.time = time;
			this.id = id;
		}
	}
}
