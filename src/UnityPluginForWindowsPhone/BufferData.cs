/*
 * A growable byte buffer with one shared cursor for writes and reads. Writes advance position and
 * raise length to the furthest byte written, reads advance the same position, and setPosition
 * moves it back, for example to zero before reading what was written. writeByte and writeBytes
 * never grow the array, so ensureAvail must reserve room first or the write throws. Bytes passing
 * through writeByte or readByte are XORed into two separate running parities, each cleared by its
 * own reset method.
 */
using System;

namespace UnityPluginForWindowsPhone
{
    public class BufferData
    {
        /// <summary>
        /// Backing store. getData returns this same array, so callers see its full capacity, not
        /// just length bytes.
        /// </summary>
        private byte[] array;

        /// <summary>
        /// Furthest position any write has reached. Reads and setPosition never change it.
        /// </summary>
        private int length;

        private int position;

        /// <summary>
        /// XOR of the bytes written through writeByte since resetParityBit, and writeBytes does not
        /// add to it. For example, writing 15 then 3 gives 12.
        /// </summary>
        private byte paritybit;

        /// <summary>
        /// XOR of the bytes read through readByte since resetReadParityBit. readBytes does not add
        /// to it.
        /// </summary>
        private byte readparitybit;

        public BufferData()
        {
            this.array = new byte[0];
            this.position = 0;
        }

        public BufferData(byte[] data)
        {
            // Wraps the caller's array without copying, so later writes change the caller's data.
            this.array = data;
            this.position = 0;
            this.length = data.Length;
        }

        public void writeByte(byte value)
        {
            this.array[this.position++] = value;
            this.paritybit = (byte)(this.paritybit ^ value);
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
        /// Grows to exactly position + count, with no spare room, and copies only the first length
        /// bytes. For example, position 5, count 3 and capacity 6 give a new array of 8.
        /// </summary>
        public void ensureAvail(int count)
        {
            int needed = this.position + count;
            if (needed > this.array.Length)
            {
                byte[] newArray = new byte[needed];
                System.Array.Copy(this.array, 0, newArray, 0, this.length);
                this.array = newArray;
            }
        }

        public void writeBytes(byte[] data, int offset, int count)
        {
            // Throws if position + count exceeds the capacity, so call ensureAvail(count) first.
            System.Array.Copy(data, offset, this.array, this.position, count);
            this.position += count;
            this.updateLength();
        }

        public byte readByte()
        {
            // Bounded only by the array's capacity, not by length.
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

        public byte[] readBytes(int count)
        {
            byte[] result = new byte[count];
            System.Array.Copy(this.array, this.position, result, 0, count);
            this.position += count;
            return result;
        }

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

        public void setPosition(int position)
        {
            this.position = position;
        }

        public int getCapacity()
        {
            return this.array.Length;
        }
    }
}
