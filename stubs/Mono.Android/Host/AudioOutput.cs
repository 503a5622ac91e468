// Part of the Android stand-in, not of Android: the device's loudspeaker. It keeps every audio
// track played, with its sample rate and its 16-bit PCM samples, for a host runner or a test to read.
using System.Collections.Generic;

namespace Android.Host
{
    public static class AudioOutput
    {
        public class Track
        {
            public int SampleRate { get; set; }
            public byte[] Pcm16 { get; set; }
        }

        static readonly List<Track> played = new List<Track>();

        /// <summary>The tracks played, oldest first.</summary>
        public static IReadOnlyList<Track> Played
        {
            get { lock (played) return played.ToArray(); }
        }

        internal static void Add(int sampleRate, byte[] pcm16)
        {
            lock (played)
                played.Add(new Track { SampleRate = sampleRate, Pcm16 = pcm16 });
        }
    }
}
