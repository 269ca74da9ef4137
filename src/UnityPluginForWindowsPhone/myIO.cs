/*
 * Serializes values into a Message's buffer and parses them back in the layout the class summary
 * gives. Writers reserve room with ensureAvail before writing bytes, and every multi-byte reader
 * goes through the private readLong. Values must be read back in the same order and with the same
 * types they were written.
 */
using System.Text;

namespace UnityPluginForWindowsPhone
{
	/// <summary>
	/// Reads and writes a Message's payload: byte 1, int 4 and long 8 bytes, big-endian; a string is
	/// a 2-byte big-endian length, then its UTF-8 bytes.
	/// </summary>
	public class myIO
	{
		public static void writeByte(byte value, Message message)
		{
			message.getBuffer().ensureAvail(1);
			message.getBuffer().writeByte(value);
		}

		public static void writeInt(int i, Message message)
		{
			message.getBuffer().ensureAvail(4);
			foreach (byte b in int2Bytes(i))
			{
				message.getBuffer().writeByte(b);
			}
		}

		public static void writeLong(long l, Message message)
		{
			message.getBuffer().ensureAvail(8);
			// Most significant byte first: shift 7 writes bits 56 to 63.
			for (int shift = 7; shift >= 0; shift--)
			{
				message.getBuffer().writeByte((byte)(l >> shift * 8));
			}
		}

		/// <summary>
		/// Big-endian, as Message.setIDAck: 258 becomes 00 00 01 02.
		/// </summary>
		public static byte[] int2Bytes(int i)
		{
			byte[] result = new byte[4];
			for (int shift = 3; shift >= 0; shift--)
			{
				// Index 3 - shift puts the top byte, shift 3, at result[0].
				result[3 - shift] = (byte)(i >> shift * 8);
			}
			return result;
		}

		public static byte readByte(Message message)
		{
			return message.getBuffer().readByte();
		}

		public static int readInt(Message message)
		{
			// FF FF FF FE accumulates to 4294967294, and the int cast turns it into -2.
			return (int)readLong(message, 4);
		}

		public static long readLong(Message message)
		{
			return readLong(message, 8);
		}

		private static long readLong(Message message, int size)
		{
			long result = 0;
			for (int i = 0; i < size; i++)
			{
				// readByte gives 0 to 255, so the OR adds no sign bits.
				result = (result << 8) | readByte(message);
			}
			return result;
		}

		public static string readString(Message message)
		{
			// The two length bytes give 0 to 65535, never negative.
			int length = (int)readLong(message, 2);
			return Encoding.UTF8.GetString(message.getBuffer().readBytes(length));
		}
	}
}
