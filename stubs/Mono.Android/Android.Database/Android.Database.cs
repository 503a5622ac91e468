// Stand-in for Android.Database (Mono.Android): a cursor over the rows a content provider answered,
// each a set of named long columns.
using System.Collections.Generic;
using System.Linq;

namespace Android.Database
{
    public interface ICursor : Android.Runtime.IJavaObject
    {
        int Count { get; }
        bool MoveToFirst();
        bool MoveToNext();
        int GetColumnIndex(string columnName);
        long GetLong(int columnIndex);
        void Close();
    }

    internal sealed class RowCursor : Java.Lang.Object, ICursor
    {
        readonly string[] columns;
        readonly List<long?[]> rows;
        int position = -1;

        internal RowCursor(string[] columns, List<long?[]> rows)
        {
            this.columns = columns;
            this.rows = rows;
        }

        public int Count => rows.Count;
        public bool MoveToFirst() => (position = 0) < rows.Count;
        public bool MoveToNext() => ++position < rows.Count;
        public int GetColumnIndex(string columnName) => System.Array.IndexOf(columns, columnName);

        /// <summary>A NULL reads as 0, as on Android.</summary>
        public long GetLong(int columnIndex)
        {
            if (position < 0 || position >= rows.Count)
                throw new Java.Lang.IndexOutOfBoundsException("Index " + position + " requested, with a size of " + rows.Count);
            return rows[position][columnIndex] ?? 0;
        }

        public void Close() { }
    }
}
