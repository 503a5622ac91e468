/*
 * Wraps a StandardFeaturesBLE that holds one command id byte per feature slot, with 0xFF marking a
 * disabled slot; Default and SanityCheck accept only 8 or 9 slots. Json.NET stores only the slot
 * bytes under "Features": the private property's getter copies them into a list, and its setter
 * rebuilds the wrapped object. Indexing, lookups, equality and hashing defer to the wrapped
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using BLE.HI;

namespace Model
{
	public class StandardFeatures
    {
        public const int NbOfStandardFeaturesP5P6 = 8;
        public const int NbOfStandardFeaturesD1 = 9;
        /// <summary>
        /// ToString prints this value as ---- and FindIndexOfDisabledFeature searches for it.
        /// </summary>
        public const byte StandardFeatureDisabled = 0xFF;

        [JsonIgnore]
        private StandardFeaturesBLE standardFeaturesBLE;

        /// <summary>
        /// Serialized despite being private because of JsonProperty; the getter returns a new List
        /// built from the array.
        /// </summary>
        [JsonProperty("Features")]
        private List<byte> StandardFeaturesList
        {
            get
            {
                return new List<byte>(standardFeaturesBLE.StandardFeaturesArray);
            }

            set // read back in from storage
            {
                // On the JSON path this is the only place standardFeaturesBLE gets a value, so
                // stored JSON without Features leaves it null.
                standardFeaturesBLE = new StandardFeaturesBLE(value.ToArray());
            }
        }

        [JsonIgnore]
        public StandardFeaturesBLE StandardFeaturesBLE
        {
            get
            {
                return new StandardFeaturesBLE(standardFeaturesBLE.StandardFeaturesArray);
            }
        }

        [JsonIgnore]
        public byte NbOfStandardFeatures
        {
            get
            {
                return standardFeaturesBLE.NbOfStandardFeatures;
            }
        }

        [JsonIgnore]
        public bool IsP5P6
        {
            get
            {
                return NbOfStandardFeatures == NbOfStandardFeaturesP5P6;
            }
        }

        [JsonIgnore]
        public bool IsD1
        {
            get
            {
                return NbOfStandardFeatures == NbOfStandardFeaturesD1;
            }
        }

        /// <summary>
        /// Builds defaults for any count without checking it; Default adds the 8-or-9 check.
        /// </summary>
        internal StandardFeatures(byte nbOfStandardFeatures)
        {
            standardFeaturesBLE = StandardFeaturesBLE.Default(nbOfStandardFeatures);
        }

        /// <summary>
        /// Constructor for Json.NET; it ignores its parameter and leaves standardFeaturesBLE null
        /// until the Features setter runs.
        /// </summary>
        [JsonConstructor]
        public StandardFeatures(int dummy)
        {
        }

		/// <summary>
		/// Copies the argument's first NbOfStandardFeatures bytes into a default object of the same
		/// count. Buffer.BlockCopy counts bytes, which equals elements for a byte array, so a count
		/// of 9 copies slots 0 to 8.
		/// </summary>
		public StandardFeatures(StandardFeaturesBLE standardFeaturesBLEParam)
		{
			byte nbOfStandardFeatures = standardFeaturesBLEParam.NbOfStandardFeatures;
			standardFeaturesBLE = StandardFeaturesBLE.Default(nbOfStandardFeatures);
			Buffer.BlockCopy(standardFeaturesBLEParam.StandardFeaturesArray, 0, standardFeaturesBLE.StandardFeaturesArray, 0, nbOfStandardFeatures);
		}

		public static StandardFeatures Default(byte nbOfStandardFeatures)
        {
			if (nbOfStandardFeatures != NbOfStandardFeaturesP5P6 && nbOfStandardFeatures != NbOfStandardFeaturesD1)
			{
				throw new ArgumentException("Number of standard features must be either 8 or 9");
			}
            return new StandardFeatures(nbOfStandardFeatures);
        }

        /// <summary>
        /// Goes through the copying constructor, so the clone holds the same byte values in a
        /// StandardFeaturesBLE built by Default.
        /// </summary>
        public StandardFeatures Clone()
        {
            return new StandardFeatures(standardFeaturesBLE);
        }

        /// <summary>
        /// Returns false when the array is null or the count is neither 8 nor 9.
        /// </summary>
        public bool SanityCheck()
        {
            if (standardFeaturesBLE.StandardFeaturesArray == null)
            {
                return false;
            }
            if (NbOfStandardFeatures != NbOfStandardFeaturesP5P6 && NbOfStandardFeatures != NbOfStandardFeaturesD1)
			{
				return false;
			}
            return true;
        }

        public byte this[int index]
        {
            get
            {
                return standardFeaturesBLE[index];
            }

            set
            {
                standardFeaturesBLE[index] = value;
            }
        }

        public override string ToString()
        {
			StringBuilder output = new StringBuilder();

			output.Append("(");
            // For example, with 8 slots where the first is 0x1A and the second is 0xFF, the output
            // starts "(0x1A ---- " and ends at the last slot with ")", with no space after it.
            for (byte j = 0; j < NbOfStandardFeatures; j++)
            {
                byte commandId = standardFeaturesBLE[j];
                if (commandId != StandardFeatureDisabled)
                {
					output.AppendFormat("0x{0}", commandId.ToString("X2"));
                }
                else
                {
					output.Append("----");
				}
                if (j < (NbOfStandardFeatures - 1))
                {
					output.Append(" ");
                }
            }
			output.Append(")");
			return output.ToString();
        }

        public int FindIndexOfFeatureWithCommandId(byte commandId)
        {
            int indexFound = -1;
            // Scans only the first NbOfStandardFeatures slots and returns the first match, or -1
            // if none; 0x1A in slots 2 and 5 gives 2.
            for (int j = 0; j < NbOfStandardFeatures; j++)
            {
                if (standardFeaturesBLE[j] == commandId)
                {
                    indexFound = j;
                    break;
                }
            }
            return indexFound;
        }

        public int FindIndexOfDisabledFeature()
        {
            return this.FindIndexOfFeatureWithCommandId(StandardFeatureDisabled);
        }

        public bool Equals(StandardFeatures other)
        {
            if ((object)other == null)
                return false;

            if (object.ReferenceEquals(this, other))
                return true;

            // The result is whatever == on StandardFeaturesBLE decides for the two wrapped
            // objects.
            return standardFeaturesBLE == other.standardFeaturesBLE;
        }

        public override bool Equals(Object obj)
        {
            StandardFeatures o = obj as StandardFeatures;
            return (o != null) && Equals(o);
        }

        /// <summary>
        /// Two nulls compare equal and one null unequal, through Object.Equals; otherwise the
        /// instance Equals decides.
        /// </summary>
        public static bool operator ==(StandardFeatures lhs, StandardFeatures rhs)
        {
            if ((object)lhs == null || (object)rhs == null)
                return Object.Equals(lhs, rhs);

            return lhs.Equals(rhs);
        }

        public static bool operator !=(StandardFeatures lhs, StandardFeatures rhs)
        {
            if ((object)lhs == null || (object)rhs == null)
                return !Object.Equals(lhs, rhs);

            return !lhs.Equals(rhs);
        }

        public override int GetHashCode()
        {
            // Taken from the wrapped object, as Equals is.
            return standardFeaturesBLE.GetHashCode();
        }
	}
}
