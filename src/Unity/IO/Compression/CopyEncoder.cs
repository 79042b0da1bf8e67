/*
 * Writes one stored, uncompressed deflate block. It writes the 3-bit block header and pads to a
 * byte boundary. It then writes the 16-bit length and its one's complement, and copies that many
 * raw bytes from the input, which advances the input.
 */
using System;

namespace Unity.IO.Compression
{
    internal class CopyEncoder
    {
        private const int PaddingSize = 5;
        private const int MaxUncompressedBlockSize = 65536;

        public void GetBlock(DeflateInput input, OutputBuffer output, bool isFinal)
        {
            int len = 0;
            if (input != null)
            {
                // The length is limited by the input available, by free output space after a
                // padding reserve, and by 65531 bytes. A null input writes an empty block with
                // length 0.
                len = Math.Min(input.Count, output.FreeBytes - PaddingSize - output.BitsInBuffer);
                if (len > MaxUncompressedBlockSize - PaddingSize)
                {
                    len = MaxUncompressedBlockSize - PaddingSize;
                }
            }

            if (isFinal)
                output.WriteBits(3, 1);//000+1 -> isFinal=1, BTYPE=00 uncompressed
            else
                output.WriteBits(3, 0);//000 -> isFinal=0, BTYPE =00 uncompressed
            output.FlushBits();

            WriteLenNLen((UInt16)len, output);

            if (input != null && len > 0)
            {
                output.WriteBytes(input.Buffer, input.StartIndex, len);
                input.ConsumeBytes(len);
            }
        }

        private void WriteLenNLen(UInt16 len, OutputBuffer output)
        {
            output.WriteUInt16(len);
            // The length and its complement are stored together, so a length of 10 (0x000A) is
            // followed by 0xFFF5.
            UInt16 notLen = (UInt16)~len;
            output.WriteUInt16(notLen);
        }
    }
}
