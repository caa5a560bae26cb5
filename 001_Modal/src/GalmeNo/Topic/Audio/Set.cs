/*
 * Groups string constants for audio actions: Set for mute and volume, Play for one-shot, single,
 * loop and delayed playback, and Stop. Each value spells the dotted path of its nesting, such as
 * "Audio.Play.Loop.SE".
 */
using UnityEngine;

namespace GalmeNo.Topic.Audio
{
    public class Set
    {
        /// <summary>
        /// Mute and Volume each define the same three channel keys.
        /// </summary>
        public class Mute
        {
            public const string BGM   = "Audio.Mute.BGM";
            public const string SE    = "Audio.Mute.SE";
            public const string VOICE = "Audio.Mute.VOICE";
        }

        public class Volume
        {
            public const string BGM   = "Audio.Volume.BGM";
            public const string SE    = "Audio.Volume.SE";
            public const string VOICE = "Audio.Volume.VOICE";
        }
    }

    public class Play
    {
        public class OneShot
        {
            public const string BGM   = "Audio.Play.OneShot.BGM";
            public const string SE    = "Audio.Play.OneShot.SE";
            public const string VOICE = "Audio.Play.OneShot.VOICE";
        }

        /// <summary>
        /// Single has only SE and VOICE keys.
        /// </summary>
        public class Single
        {
            public const string SE    = "Audio.Play.Single.SE";
            public const string VOICE = "Audio.Play.Single.VOICE";
        }

        /// <summary>
        /// Loop has only BGM and SE keys.
        /// </summary>
        public class Loop
        {
            public const string BGM = "Audio.Play.Loop.BGM";
            public const string SE  = "Audio.Play.Loop.SE";
        }

        public class Delayed
        {
            public const string BGM   = "Audio.Play.Delayed.BGM";
            public const string SE    = "Audio.Play.Delayed.SE";
            public const string VOICE = "Audio.Play.Delayed.VOICE";
        }
    }

    /// <summary>
    /// Stop covers only BGM and SE.
    /// </summary>
    public class Stop
    {
        public const string BGM = "Audio.Stop.BGM";
        public const string SE  = "Audio.Stop.SE";
    }
}
