/*
 * Holds one command: a command byte, a BufferData payload, an integer ID with the 4-byte form that
 * setIDAck builds, and a quicklz flag that the Session send methods set to 1 when they send the
 * payload compressed.
 */
namespace UnityPluginForWindowsPhone
{
	public class Message
	{
		private byte[] idack;

		public int ID;

		public bool isudp;

		public byte quicklz;

		private byte command_action;

		private BufferData buffer_data;

        public int dodaidata = 0;

		public Message()
		{
		}

		public Message(byte cmd)
		{
			this.command_action = cmd;
			this.buffer_data = new BufferData();
		}

		public Message(byte cmd, byte[] data, int ack)
		{
			this.ID = ack;
			this.command_action = cmd;
			this.buffer_data = new BufferData(data);
		}

        public Message(byte cmd, byte[] data, int ack, int dodaidata)
        {
            this.ID = ack;
            this.command_action = cmd;
            this.buffer_data = new BufferData(data);
            this.dodaidata = dodaidata;
        }

		/// <summary>
		/// Stores id and its bytes highest first: 258 gives 0,0,1,2 and -1 gives 255,255,255,255.
		/// The constructors set only ID, so getIDAack is null until this runs.
		/// </summary>
		public void setIDAck(int id)
		{
			this.ID = id;
			this.idack = new byte[4];
			int index = 0;
			for (int shift = 3; shift >= 0; shift--)
			{
				this.idack[index] = (byte)(id >> shift * 8);
				index++;
			}
		}

		public BufferData getBuffer()
		{
			return this.buffer_data;
		}

		public void setBuffer(BufferData bufferdata)
		{
			this.buffer_data = bufferdata;
		}

		public byte getCmd()
		{
			return this.command_action;
		}

		public byte[] getIDAack()
		{
			return this.idack;
		}

		protected void setCmd(byte cmd)
		{
			this.command_action = cmd;
		}
	}
}
