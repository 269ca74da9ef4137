using System;

namespace UnityPluginForWindowsPhone
{
    /// <summary>
    /// Growable byte buffer with one cursor shared by reads and writes. Length is the highest
    /// position ever written. Written and read bytes are XOR-summed separately.
    /// </summary>
    public class BufferData
    {
        private byte[] array;

        private int length;

        private int position;

        private byte paritybit;

        private byte readparitybit;

        public BufferData()
        {
            this.array = new byte[0];
            this.position = 0;
        }

        public BufferData(byte[] abyte0)
        {
            this.array = abyte0;
            this.position = 0;
            this.length = abyte0.Length;
        }

        public void writeByte(byte byte0)
        {
            // The array is never grown here, so callers must reserve room with ensureAvail first
            // or this throws IndexOutOfRangeException.
            this.array[this.position++] = byte0;
            // Running XOR of every byte written since the last reset. For example, 0x0F then 0x03
            // gives 0x0C.
            this.paritybit = (byte)(this.paritybit ^ byte0);
            this.updateLength();
        }

        public void resetParityBit()
        {
            this.paritybit = 0;
        }

        public byte getPatityBit()
        {
            return this.paritybit;
        }

        private void updateLength()
        {
            if (this.position > this.length)
            {
                this.length = this.position;
            }
        }

        /// <summary>
        /// Grows to exactly position + ii, with no spare room, and copies only the first length
        /// bytes. For example, position 5, ii 3 and capacity 6 give a new array of 8.
        /// </summary>
        public void ensureAvail(int ii)
        {
            int needed = this.position + ii;
            if (needed > this.array.Length)
            {
                byte[] newArray = new byte[needed];
                System.Array.Copy(this.array, 0, newArray, 0, this.length);
                this.array = newArray;
            }
        }

        public void writeBytes(byte[] abyte0, int i, int j)
        {
            System.Array.Copy(abyte0, i, this.array, this.position, j);
            this.position += j;
            this.updateLength();
        }

        public byte readByte()
        {
            byte value = this.array[this.position++];
            this.readparitybit = (byte)(this.readparitybit ^ value);
            return value;
        }

        public void resetReadParityBit()
        {
            this.readparitybit = 0;
        }

        public byte getReadPatityBit()
        {
            return this.readparitybit;
        }

        public byte[] readBytes(int i)
        {
            byte[] result = new byte[i];
            System.Array.Copy(this.array, this.position, result, 0, i);
            this.position += i;
            return result;
        }

        /// <summary>
        /// Returns the backing array itself, which can be longer than getLength.
        /// </summary>
        public byte[] getData()
        {
            return this.array;
        }

        public int getLength()
        {
            return this.length;
        }

        public int getPosition()
        {
            return this.position;
        }

        public void setPosition(int i)
        {
            this.position = i;
        }

        public int getCapacity()
        {
            return this.array.Length;
        }
    }
}
