/*
 * A list of byte-array segments that can be read as one continuous sequence. Decode turns a range
 * of that sequence into a string across segment boundaries, and DecodeMask XORs a range in place
 * with a repeating mask. Both find the first segment with QuickSearchSegment and map the offset in
 * the whole list to a position in that segment's array through its From and Offset values.
 */
using System;
using System.Text;

namespace SuperSocket.ClientEngine.Protocol
{
    public class ArraySegmentList : ArraySegmentList<byte>
    {
        public ArraySegmentList()
            : base()
        {

        }

        public string Decode(Encoding encoding)
        {
            return Decode(encoding, 0, Count);
        }

        /// <summary>
        /// One Decoder is used across all segments, so a multibyte character split between two
        /// segments is still joined; it is flushed only on the last segment. The output buffer is
        /// sized for the whole list, so any sub-range fits.
        /// </summary>
        public string Decode(Encoding encoding, int offset, int length)
        {
            if (length == 0)
                return string.Empty;

            var segments = Segments;

            if (segments == null || segments.Count <= 0)
                return string.Empty;

            char[] chars = new char[encoding.GetMaxCharCount(Count)];
            int bytesUsed, charsUsed;
            bool completed;
            int j = 0; //Record the number for USED current segment`s byte
            int charLen = 0; //Record char`s count

            var lastSegmentIndex = segments.Count - 1;
            bool termination = false;

            Decoder decoder = encoding.GetDecoder();

            int segmentIndex = 0;

            //Ignore this segment and search for segment
            if (offset > 0)
            {
                // Finds the segment that holds the offset; without an offset, decoding starts at
                // the first segment.
                QuickSearchSegment(0, segments.Count - 1, offset, out segmentIndex);
            }

            for (int i = segmentIndex; i < segments.Count; i++)
            {
                var tempSegment = segments[i];

                if (i == lastSegmentIndex)
                {
                    termination = true;
                }

                var toDecodeBufferLength = Math.Min(length - j, tempSegment.Count);

                int startIndex = tempSegment.Offset;

                // In the first segment the start moves by the offset within it: From 10, Offset 4
                // and offset 13 start at array index 7 and skip 3 of the segment's bytes.
                if (i == segmentIndex && offset > 0)
                {
                    startIndex = offset - tempSegment.From + tempSegment.Offset;
                    toDecodeBufferLength = Math.Min(tempSegment.Count - offset + tempSegment.From, toDecodeBufferLength);
                }

                decoder.Convert(tempSegment.Array, startIndex,
                    toDecodeBufferLength,
                    chars, charLen, chars.Length - charLen,
                    termination, out bytesUsed, out charsUsed, out completed);

                charLen += charsUsed;
                j += bytesUsed;

                // Stops once the requested number of bytes has been consumed.
                if (j >= length)
                    break;
            }

            return new string(chars, 0, charLen);
        }

        /// <summary>
        /// Decode the current segment list with masks in websocket draft 10.
        /// </summary>
        /// <param name="mask">The mask.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="length">The length.</param>
        public void DecodeMask(byte[] mask, int offset, int length)
        {
            int maskLength = mask.Length;

            int segmentIndex;
            var segment = QuickSearchSegment(0, Segments.Count - 1, offset, out segmentIndex);

            // The first segment is processed from the mapped position to its end, or for length
            // bytes, whichever is fewer.
            int toDecodeBufferLength = Math.Min(length, segment.Count - offset + segment.From);

            int segmentOffset = offset - segment.From + segment.Offset;

            int i = 0;

            for (int j = segmentOffset; j < segmentOffset + toDecodeBufferLength; j++)
            {
                // i counts processed bytes, so the mask position carries across segments: byte k
                // of the range uses mask[k % maskLength].
                segment.Array[j] = (byte)(segment.Array[j] ^ mask[i++ % maskLength]);
            }

            // Returns early when the whole range lay in the first segment.
            if (i >= length)
                return;

            for (int s = segmentIndex + 1; s < SegmentCount; s++)
            {
                var tempSegment = Segments[s];

                toDecodeBufferLength = Math.Min(length - i, tempSegment.Count);

                for (int p = tempSegment.Offset; p < tempSegment.Offset + toDecodeBufferLength; p++)
                {
                    tempSegment.Array[p] = (byte)(tempSegment.Array[p] ^ mask[i++ % maskLength]);
                }

                if (i >= length)
                    return;
            }
        }
    }
}
