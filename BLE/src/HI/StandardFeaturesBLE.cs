/*
 * Wraps a per-feature byte array whose length, 8 or 9, tells the P5/P6 and D1 layouts apart, with
 * 0xFF marking a disabled feature. The constructor and Default enforce that length.
 * default(StandardFeaturesBLE) has a null array, which the members treat as zero features: reads
 * return 0xFF, ToString prints N/A, and two such values compare equal. Equality compares array
 * contents, not references.
 */
using System;
using System.Linq;
using System.Text;

namespace BLE.HI
{
	public struct StandardFeaturesBLE
	{
		public byte[] StandardFeaturesArray { get; }
		
		public byte NbOfStandardFeatures
		{
			get
			{
				return (byte)(StandardFeaturesArray == null ? 0 : StandardFeaturesArray.Length);
			}
		}

		public bool IsP5P6
		{
			get
			{
				return NbOfStandardFeatures == NbOfStandardFeaturesP5P6;
			}
		}

		public bool IsD1
		{
			get
			{
				return NbOfStandardFeatures == NbOfStandardFeaturesD1;
			}
		}

		/// <summary>
		/// The caller's array is stored, not copied, so changes made through the indexer or by the
		/// caller show up in every copy of this struct.
		/// </summary>
		public StandardFeaturesBLE(byte[] standardFeaturesArray)
		{
			if (standardFeaturesArray == null || 
				(standardFeaturesArray.Length != NbOfStandardFeaturesP5P6 && 
				 standardFeaturesArray.Length != NbOfStandardFeaturesD1))
			{
				throw new ArgumentException(string.Format("Number of standard features must be either {0} or {1}", NbOfStandardFeaturesP5P6, NbOfStandardFeaturesD1));
			}
			StandardFeaturesArray = standardFeaturesArray;
		}

		public static StandardFeaturesBLE Default(byte nbOfStandardFeatures)
		{
			if (nbOfStandardFeatures != NbOfStandardFeaturesP5P6 && nbOfStandardFeatures != NbOfStandardFeaturesD1)
			{
				throw new ArgumentException(string.Format("Number of standard features must be either {0} or {1}", NbOfStandardFeaturesP5P6, NbOfStandardFeaturesD1));
			}
			var arr = new byte[nbOfStandardFeatures];
			for (int i = 0; i < nbOfStandardFeatures; ++i)
			{
				arr[i] = StandardFeatureDisabled;
			}
			return new StandardFeaturesBLE(arr);
		}

		public byte this[int index]
		{
			get {
				// An index at or past the length reads as disabled, and a write there is silently
				// dropped.
				if (StandardFeaturesArray != null && index < NbOfStandardFeatures)
				{
					return StandardFeaturesArray [index];
				}
				return StandardFeatureDisabled;
			}
			set{
				if (StandardFeaturesArray != null && index < NbOfStandardFeatures)
				{
					StandardFeaturesArray [index] = value;
				}
			}
		}

		public override string ToString()
		{
			if (StandardFeaturesArray != null)
			{
				var sb = new StringBuilder();
				for (byte i = 0; i < NbOfStandardFeatures; ++i)
				{
					var v = StandardFeaturesArray[i];
					if (v != StandardFeatureDisabled)
					{
						// Enabled values print as two hex digits and disabled ones as --; for
						// example, {0x01, 0xFF} prints "01 --".
						sb.AppendFormat("{0}", v.ToString("X2"));
					}
					else
					{
						sb.Append("--");
					}
					if (i < NbOfStandardFeatures - 1)
					{
						sb.Append(" ");
					}
				}
				return sb.ToString();
			}
			return "N/A";
		}

		public bool Equals(StandardFeaturesBLE other)
		{
			return this == other;
		}

		public override bool Equals(object obj)
		{
			return obj is StandardFeaturesBLE && this == (StandardFeaturesBLE)obj;
		}

		public static bool operator ==(StandardFeaturesBLE x, StandardFeaturesBLE y)
		{
			if (x.StandardFeaturesArray == null && y.StandardFeaturesArray == null)
			{
				return true;
			}
			return x.StandardFeaturesArray != null && y.StandardFeaturesArray != null && 
				x.StandardFeaturesArray.SequenceEqual(y.StandardFeaturesArray);
		}

		public static bool operator !=(StandardFeaturesBLE x, StandardFeaturesBLE y)
		{
			return !(x == y);
		}

		public override int GetHashCode()
		{
			int hash = 0;
			if (StandardFeaturesArray != null)
			{
				for (int i = 0; i < NbOfStandardFeatures; ++i)
				{
					// Each byte is weighted by 2 to the power of its index, so {1, 2} hashes to 1
					// + 2·2 = 5, and equal arrays always get the same hash.
					hash += StandardFeaturesArray[i] * (1 << i);
				}
			}	
			return hash;
		}

		public const int NbOfStandardFeaturesP5P6 = 8;
		public const int NbOfStandardFeaturesD1 = 9;
		public const byte StandardFeatureDisabled = 0xFF;
	}
}
