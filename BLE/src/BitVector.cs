using System;
using System.Text;

namespace Common
{
	/// <summary>
	/// Flags over a byte array: flag i is bit (i % 8) of byte (i / 8), lowest bit first. Labels
	/// name the flags for ToString. A flag count of -1 takes every bit of the data.
	/// </summary>
	public class BitVector
	{
		private byte[] data;
		private readonly string[] labels;

		public int FlagCount { get; private set; }

		/// <summary>
		/// The data is copied; the vector keeps at least enough bytes for flagCount flags.
		/// </summary>
		public BitVector(byte[] data, int flagCount, string[] labels)
		{
			int count = flagCount < 0 ? data.Length * 8 : flagCount;
			this.data = new byte[Math.Max(data.Length, (count + 7) / 8)];
			Array.Copy(data, this.data, data.Length);
			this.FlagCount = count;
			this.labels = labels;
		}

		public BitVector(int flagCount, string[] labels) : this(new byte[0], flagCount, labels)
		{
		}

		public BitVector(int flagCount) : this(flagCount, null)
		{
		}

		public BitVector(BitVector other) : this(other.data, other.FlagCount, other.labels)
		{
		}

		public bool this[int index] {
			get {
				CheckIndex(index);
				return (data[index / 8] & (1 << (index % 8))) != 0;
			}
			set {
				CheckIndex(index);
				if (value)
					data[index / 8] |= (byte) (1 << (index % 8));
				else
					data[index / 8] &= (byte) ~(1 << (index % 8));
			}
		}

		private void CheckIndex(int index)
		{
			if (index < 0 || index >= FlagCount)
				throw new ArgumentOutOfRangeException("index", index, "Flag index outside 0.." + (FlagCount - 1));
		}

		/// <summary>
		/// Copies the bytes holding the flags into array from index on.
		/// </summary>
		public void CopyTo(byte[] array, int index)
		{
			Array.Copy(data, 0, array, index, data.Length);
		}

		/// <summary>
		/// Takes data as the vector's own storage (not a copy); data must hold FlagCount flags.
		/// </summary>
		public void Wrap(byte[] data)
		{
			if (data.Length * 8 < FlagCount)
				throw new ArgumentException("Data holds fewer than " + FlagCount + " flags");
			this.data = data;
		}

		public override bool Equals(object obj)
		{
			var other = obj as BitVector;
			if (other == null || other.FlagCount != FlagCount)
				return false;
			for (int i = 0; i < FlagCount; i++) {
				if (this[i] != other[i])
					return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			int hash = FlagCount;
			for (int i = 0; i < FlagCount; i++) {
				hash = hash * 31 + (this[i] ? 1 : 0);
			}
			return hash;
		}

		/// <summary>
		/// Two lines: the labels (or flag numbers), then each flag as 1 or 0 under its label.
		/// </summary>
		public override string ToString()
		{
			var names = new StringBuilder();
			var values = new StringBuilder();
			for (int i = 0; i < FlagCount; i++) {
				string name = (labels != null && i < labels.Length) ? labels[i] : i.ToString();
				if (i > 0) {
					names.Append(" ");
					values.Append(" ");
				}
				names.Append(name);
				values.Append((this[i] ? "1" : "0").PadLeft((name.Length + 1) / 2).PadRight(name.Length));
			}
			return names + "\n" + values;
		}
	}
}
