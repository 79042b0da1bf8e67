using System;

namespace Unity.IO.Compression
{
    /// <summary>
    /// Writes bits, least significant first, and whole bytes into the array a caller hands it.
    /// </summary>
    internal class OutputBuffer
    {
        private byte[] byteBuffer;
        private int pos;
        private uint bitBuf;
        private int bitCount;

        internal void UpdateBuffer(byte[] output)
        {
            byteBuffer = output;
            pos = 0;
        }

        internal int BytesWritten => pos;

        internal int FreeBytes => byteBuffer.Length - pos;

        /// <summary>The bytes that the bits still held will take once flushed.</summary>
        internal int BitsInBuffer => (bitCount + 7) / 8;

        internal void WriteBits(int n, uint bits)
        {
            bitBuf |= bits << bitCount;
            bitCount += n;
            while (bitCount >= 8)
            {
                byteBuffer[pos++] = (byte)bitBuf;
                bitBuf >>= 8;
                bitCount -= 8;
            }
        }

        /// <summary>Writes the bits held, padded with zeros to the byte boundary.</summary>
        internal void FlushBits()
        {
            if (bitCount > 0)
                byteBuffer[pos++] = (byte)bitBuf;
            bitBuf = 0;
            bitCount = 0;
        }

        internal void WriteUInt16(UInt16 value)
        {
            byteBuffer[pos++] = (byte)value;
            byteBuffer[pos++] = (byte)(value >> 8);
        }

        internal void WriteBytes(byte[] byteArray, int offset, int count)
        {
            Array.Copy(byteArray, offset, byteBuffer, pos, count);
            pos += count;
        }
    }
}
