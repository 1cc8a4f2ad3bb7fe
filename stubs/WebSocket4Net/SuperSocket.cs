// Stand-in for the parts of SuperSocket.ClientEngine that src/SuperSocket and src/WebSocket4Net use:
// command interfaces and the segment list base (replacement, not the library's code).
using System;
using System.Collections.Generic;

namespace SuperSocket.ClientEngine
{
    public interface IClientSession
    {
    }
}

namespace SuperSocket.ClientEngine.Protocol
{
    public interface ICommandInfo
    {
        string Key { get; }
    }

    public interface ICommandInfo<TCommandData> : ICommandInfo
    {
        TCommandData Data { get; }
    }

    public interface ICommand
    {
        string Name { get; }
    }

    public interface ICommand<TSession, TCommandInfo> : ICommand
        where TCommandInfo : ICommandInfo
    {
        void ExecuteCommand(TSession session, TCommandInfo commandInfo);
    }

    public delegate void CommandDelegate<TClientSession, TCommandInfo>(TClientSession session, TCommandInfo commandInfo);

    /// <summary>
    /// A piece of an array; From is its position in the whole list.
    /// </summary>
    class ArraySegmentEx<T>
    {
        public ArraySegmentEx(T[] array, int offset, int count, int from)
        {
            Array = array;
            Offset = offset;
            Count = count;
            From = from;
        }

        public T[] Array { get; private set; }
        public int Offset { get; private set; }
        public int Count { get; private set; }
        public int From { get; private set; }
    }

    /// <summary>
    /// Array pieces read as one sequence, without copying them together.
    /// </summary>
    public class ArraySegmentList<T>
    {
        private readonly List<ArraySegmentEx<T>> m_Segments = new List<ArraySegmentEx<T>>();

        internal IList<ArraySegmentEx<T>> Segments
        {
            get { return m_Segments; }
        }

        public int Count { get; private set; }

        public int SegmentCount
        {
            get { return m_Segments.Count; }
        }

        public void AddSegment(T[] array, int offset, int length)
        {
            m_Segments.Add(new ArraySegmentEx<T>(array, offset, length, Count));
            Count += length;
        }

        /// <summary>
        /// Binary search among the segments from..to for the one holding the logical index.
        /// </summary>
        internal ArraySegmentEx<T> QuickSearchSegment(int from, int to, int index, out int segmentIndex)
        {
            while (from <= to)
            {
                int mid = (from + to) / 2;
                var segment = m_Segments[mid];

                if (index < segment.From)
                    to = mid - 1;
                else if (index >= segment.From + segment.Count)
                    from = mid + 1;
                else
                {
                    segmentIndex = mid;
                    return segment;
                }
            }

            segmentIndex = -1;
            return null;
        }

        public T[] ToArrayData(int startIndex, int length)
        {
            var result = new T[length];
            CopyTo(result, startIndex, 0, length);
            return result;
        }

        /// <summary>
        /// Copies length items from the logical srcIndex into to[toIndex...]; returns the count copied.
        /// </summary>
        public int CopyTo(T[] to, int srcIndex, int toIndex, int length)
        {
            int copied = 0;
            int i;

            if (length <= 0 || QuickSearchSegment(0, m_Segments.Count - 1, srcIndex, out i) == null)
                return 0;

            for (; i < m_Segments.Count && copied < length; i++)
            {
                var segment = m_Segments[i];
                int start = copied == 0 ? srcIndex - segment.From : 0;
                int count = Math.Min(segment.Count - start, length - copied);
                Array.Copy(segment.Array, segment.Offset + start, to, toIndex + copied, count);
                copied += count;
            }

            return copied;
        }
    }
}
