/*
 * A SQLite row model for one saved favorite: a program index and environment id, creation time,
 * selection and demo flags, and per-side mute and volume values for device and hearing. It also
 * holds left/right bass, middle and treble levels, several feature values kept as strings, and a
 * latitude/longitude pair. FavoritesDataAccess creates the table for this type and reads, inserts,
 * updates and deletes its rows.
 */
using System;
using SQLite;

namespace Persistence
{
	public class FavoriteDb
	{
		/// <summary>
		/// SQLite assigns Id on insert; FavoritesDataAccess.SaveFavorite treats an Id of zero as a
		/// row not yet stored.
		/// </summary>
		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }

		public string FriendlyName { get; set; }

		public uint ProgramIndex { get; set; }

		public uint ProgramEnvironmentId { get; set; }

		public DateTime Created { get; set; }

		public bool IsSelected { get; set; }

		public bool MutedDeviceLeft { get; set; }

		public bool MutedDeviceRight { get; set; }

		public bool MutedHearingLeft { get; set; }

		public bool MutedHearingRight { get; set; }

		public byte VolumeDeviceLeft { get; set; }

		public byte VolumeDeviceRight { get; set; }

		public byte VolumeHearingLeft { get; set; }

		public byte VolumeHearingRight { get; set; }

		public int LeftBass { get; set; }

		public int LeftMiddle { get; set; }

		public int LeftTreble { get; set; }

		public int RightBass { get; set; }

		public int RightMiddle { get; set; }

		public int RightTreble { get; set; }

		public string ActiveSmartButtonKey { get; set; }

		public bool IsDemo { get; set; }

        public string NoiseValue { get; set; }

        public string WindValue { get; set; }

        public string BeamwidthValue { get; set; }

        public string BandsplitValue { get; set; }

        public string SpeechValue { get; set; }

        public string ImpulsNoiseValue { get; set; }

        public string LowpassCutoffFrequency { get; set; }

        public string HighpassCutoffFrequency { get; set; }

        public string AmplitudeModulation { get; set; }

        public string NatucyveZosUnified { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        /// <summary>
        /// sqlite-net builds rows through a public parameterless constructor when it reads this
        /// table.
        /// </summary>
        public FavoriteDb()
		{
		}
	}
}
