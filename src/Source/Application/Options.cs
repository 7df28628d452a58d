/*
 * Holds the options-menu settings and serializes them through ISerializable: GetObjectData writes
 * each property under a short key, enums as ints, and the deserializing constructor reads the same
 * keys back with the same types.
 */
using System;
using System.Runtime.Serialization;

namespace Game
{
    // The settings a user chose in the options menu.
    [Serializable]
    public class Options : ISerializable
    {
        /// <summary>
        /// Each key must stay the same in GetObjectData and the reading constructor; renaming one
        /// leaves data written under the old key unread and makes the constructor's lookup throw a
        /// SerializationException.
        /// </summary>
        private const string _kRosterTypeKey = "a";
        private const string _kMobileControlTypeKey = "b";
        private const string _kFieldingControlTypeKey = "c";
        private const string _kFlyBallIndicatorKey = "d";
        private const string _kMusicVolumeKey = "e";
        private const string _kSfxVolumeKey = "f";
        private const string _kVoiceVolumeKey = "g";
        private const string _kCpuDifficultyKey = "h";

        /// <summary>
        /// Fresh settings: fly ball indicator on and full volumes; the enum settings keep their
        /// zero value.
        /// </summary>
        public Options()
        {
            IsFlyBallIndicatorOn = true;
            MusicVolumeValue = 1f;
            SfxVolumeValue = 1f;
            VoiceVolumeValue = 1f;
        }

        public Options(SerializationInfo info, StreamingContext context)
        {
            // Enums were written as ints and are cast back, so their numeric values must stay
            // stable for stored data to keep its meaning.
            RosterType = (eRosterType)info.GetInt32(_kRosterTypeKey);
            MobileControlType = (eMobileControlType)info.GetInt32(_kMobileControlTypeKey);
            FieldingControlType = (eFielderControlType)info.GetInt32(_kFieldingControlTypeKey);
            IsFlyBallIndicatorOn = info.GetBoolean(_kFlyBallIndicatorKey);
            MusicVolumeValue = info.GetSingle(_kMusicVolumeKey);
            SfxVolumeValue = info.GetSingle(_kSfxVolumeKey);
            VoiceVolumeValue = info.GetSingle(_kVoiceVolumeKey);
            CpuDifficulty = (eAiDifficulty)info.GetInt32(_kCpuDifficultyKey);
        }

        public eRosterType RosterType { get; set; }

        public eMobileControlType MobileControlType { get; set; }

        public eFielderControlType FieldingControlType { get; set; }

        public bool IsFlyBallIndicatorOn { get; set; }

        public float MusicVolumeValue { get; set; }

        public float SfxVolumeValue { get; set; }

        public float VoiceVolumeValue { get; set; }

        public eAiDifficulty CpuDifficulty { get; set; }

        #region ISerializable
        /// <summary>
        /// The value types here must match the Get calls in the constructor: int for enums, bool
        /// for the indicator, float for the volumes.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(_kRosterTypeKey, (int)RosterType);
            info.AddValue(_kMobileControlTypeKey, (int)MobileControlType);
            info.AddValue(_kFieldingControlTypeKey, (int)FieldingControlType);
            info.AddValue(_kFlyBallIndicatorKey, IsFlyBallIndicatorOn);
            info.AddValue(_kMusicVolumeKey, MusicVolumeValue);
            info.AddValue(_kSfxVolumeKey, SfxVolumeValue);
            info.AddValue(_kVoiceVolumeKey, VoiceVolumeValue);
            info.AddValue(_kCpuDifficultyKey, (int)CpuDifficulty);
        }
        #endregion
    }
}
