/*
 * Keeps the last Size integers in a queue and reports their rounded mean and the newest value;
 * Reset empties the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Model
{
    public class MovingAverage
    {
        public UInt32 Size { get; private set; }
        private readonly Queue<int> Values = new Queue<int>();

        public MovingAverage(uint size)
        {
            Size = size;
        }

        public void Reset()
        {
            Values.Clear();
        }

        public void AddValue(int value)
        {
            Values.Enqueue(value);

            // Drops the oldest value once the window exceeds Size; with Size 0 every value is
            // dropped at once, so Average stays 0.
            if (Values.Count > Size)
            {
                Values.Dequeue();
            }
        }

        public int LatestValue
        {
            get { return Values.Count > 0 ? Values.Last() : 0; }
        }

        public int Average
        {
            // Math.Round rounds halves to even, so the values 2 and 3 average 2.5 and give 2.
            get { return Values.Count > 0 ? (int)Math.Round(Values.Average()) : 0; }
        }

        public override string ToString()
        {
            return string.Format("(Size={0}, Values=[{1}], Average={2})", Size, String.Join(", ", Values), Average);
        }
    }
}
