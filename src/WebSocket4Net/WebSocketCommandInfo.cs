/*
 * Turns one or more received WebSocket frames into a command whose Key is the first frame's opcode
 * name: Close frames with at least two payload bytes yield a big-endian status code plus UTF-8
 * reason text, Binary frames fill Data, and every other opcode fills Text. Each payload sits at
 * the end of its frame's InnerData, so its offset is InnerData.Count minus ActualPayloadLength,
 * and the text, binary and single-frame paths unmask masked payloads in place with DecodeMask
 * before reading. Text stays null for binary commands and Data stays null for the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SuperSocket.ClientEngine.Protocol;
using WebSocket4Net.Protocol;

namespace WebSocket4Net
{
    /// <summary>
    /// Web Socket command info
    /// </summary>
    public class WebSocketCommandInfo : ICommandInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WebSocketCommandInfo"/> class.
        /// </summary>
        public WebSocketCommandInfo()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebSocketCommandInfo"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        public WebSocketCommandInfo(string key)
        {
            Key = key;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebSocketCommandInfo"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="text">The text.</param>
        public WebSocketCommandInfo(string key, string text)
        {
            Key = key;
            Text = text;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebSocketCommandInfo"/> class.
        /// </summary>
        /// <param name="frames">The frames.</param>
        public WebSocketCommandInfo(IList<WebSocketDataFrame> frames)
        {
            // The first frame's opcode decides how every frame in the list is handled.
            var opCode = frames[0].OpCode;
            Key = opCode.ToString();

            int totalLen;
            if (opCode == OpCode.Close)
            {
                WebSocketDataFrame frame = frames[0];
                var closeReasonLen = (int)frame.ActualPayloadLength;
                int offset = frame.InnerData.Count - closeReasonLen;
                StringBuilder textBuilder = new StringBuilder();

                // The status code is the first two payload bytes, high byte first: 0x03 and 0xE8
                // give 3*256+232 = 1000, and the bytes after them are reason text.
                if (closeReasonLen >= 2)
                {
                    offset = frame.InnerData.Count - closeReasonLen;
                    // ToArrayData copies only the two status bytes starting at the payload offset.
                    var closeReasonBytes = frame.InnerData.ToArrayData(offset, 2);
                    CloseStatusCode = (short)(closeReasonBytes[0] * 256 + closeReasonBytes[1]);

                    if (closeReasonLen > 2)
                    {
                        textBuilder.Append(frame.InnerData.Decode(Encoding.UTF8, offset + 2, closeReasonLen - 2));
                    }
                }
                else if (closeReasonLen > 0)
                {
                    // A one-byte payload is too short for a status code, so it is kept as text and
                    // CloseStatusCode stays 0.
                    textBuilder.Append(frame.InnerData.Decode(Encoding.UTF8, offset, closeReasonLen));
                }

                // Later frames carry more reason text and are appended after the first frame's
                // text.
                if (frames.Count > 1)
                {
                    for (var i = 1; i < frames.Count; i++)
                    {
                        WebSocketDataFrame item = frames[i];
                        offset = item.InnerData.Count - (int)item.ActualPayloadLength;
                        totalLen = (int)item.ActualPayloadLength;

                        // Masked continuation frames must be unmasked before decoding, or the
                        // appended text would be garbled.
                        if (item.HasMask)
                            item.InnerData.DecodeMask(item.MaskKey, offset, totalLen);

                        textBuilder.Append(item.InnerData.Decode(Encoding.UTF8, offset, totalLen));
                    }
                }

                Text = textBuilder.ToString();
                return;
            }
            else if (opCode != OpCode.Binary)
            {
                StringBuilder textBuilder = new StringBuilder();

                // Each frame, the first included, is unmasked and decoded on its own, then joined
                // in arrival order.
                for (int i = 0; i < frames.Count; i++)
                {
                    WebSocketDataFrame item = frames[i];
                    int offset = item.InnerData.Count - (int)item.ActualPayloadLength;
                    totalLen = (int)item.ActualPayloadLength;

                    if (item.HasMask)
                        item.InnerData.DecodeMask(item.MaskKey, offset, totalLen);

                    textBuilder.Append(item.InnerData.Decode(Encoding.UTF8, offset, totalLen));
                }

                Text = textBuilder.ToString();
            }
            else
            {
                // The buffer size is the sum of all payload lengths, e.g. frames of 3 and 5 bytes
                // give an 8-byte array.
                byte[] data = new byte[frames.Sum(f => (int)f.ActualPayloadLength)];

                int totalCopied = 0;

                for (int i = 0; i < frames.Count; i++)
                {
                    WebSocketDataFrame item = frames[i];
                    int offset = item.InnerData.Count - (int)item.ActualPayloadLength;
                    totalLen = (int)item.ActualPayloadLength;

                    if (item.HasMask)
                        item.InnerData.DecodeMask(item.MaskKey, offset, totalLen);

                    item.InnerData.CopyTo(data, offset, totalCopied, totalLen);
                    // totalCopied marks where the next frame's bytes land; after the 3-byte frame
                    // the 5-byte one starts at index 3.
                    totalCopied += totalLen;
                }

                Data = data;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebSocketCommandInfo"/> class.
        /// </summary>
        /// <param name="frame">The frame.</param>
        public WebSocketCommandInfo(WebSocketDataFrame frame)
        {
            // Single-frame path: the same decoding as the list constructor without joining.
            Key = frame.OpCode.ToString();

            var len = (int)frame.ActualPayloadLength;
            // Example: 10 bytes of InnerData with a 6-byte payload give offset 4, so bytes 4 to 9
            // are the payload.
            var offset = frame.InnerData.Count - (int)frame.ActualPayloadLength;

            // Unmasking is skipped for empty payloads, which have nothing to decode.
            if (frame.HasMask && len > 0)
                frame.InnerData.DecodeMask(frame.MaskKey, offset, len);

            // A Close frame with fewer than two payload bytes falls through to the text branch,
            // giving empty or one-byte text and CloseStatusCode 0.
            if (frame.OpCode == OpCode.Close && len >= 2)
            {
                var closeReasonBytes = frame.InnerData.ToArrayData(offset, 2);
                CloseStatusCode = (short)(closeReasonBytes[0] * 256 + closeReasonBytes[1]);

                if (len > 2)
                {
                    Text = frame.InnerData.Decode(Encoding.UTF8, offset + 2, len - 2);
                }
                else
                {
                    Text = string.Empty;
                }
            }
            else if (frame.OpCode != OpCode.Binary)
            {
                if (len > 0)
                {
                    Text = frame.InnerData.Decode(Encoding.UTF8, offset, len);
                }
                else
                {
                    Text = string.Empty;
                }

            }
            else
            {
                if (len > 0)
                {
                    Data = frame.InnerData.ToArrayData(offset, len);
                }
                else
                {
                    // An empty binary payload yields a zero-length array rather than null.
                    Data = new byte[] { };
                }
            }
        }
        
        #region ICommandInfo Members

        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>
        /// The key.
        /// </value>
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        public byte[] Data { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text { get; set; }

        /// <summary>
        /// Gets the close status code.
        /// </summary>
        /// <value>
        /// The close status code.
        /// </value>
        public short CloseStatusCode { get; private set; }
        #endregion
    }
}
