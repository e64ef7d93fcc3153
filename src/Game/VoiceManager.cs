using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Base;

namespace Assets.Scripts.Game
{
    /// <summary>
    /// Chat voice clips: keeps received and recorded clips by voice id, records from the microphone
    /// and plays clips. This build has no microphone and no voice codec, so IsCanRecord is false
    /// (the chat shows its "insert the microphone" bubble) and a clip plays for no time.
    /// </summary>
    public class VoiceManager : BaseManager
    {
        private readonly Dictionary<long, byte[]> voices = new Dictionary<long, byte[]>();

        public static VoiceManager Instance { get { return SingletonProvider<VoiceManager>.Instance; } }

        public bool IsCanRecord
        {
            get { return false; }
        }

        public override void Init()
        {
            voices.Clear();
        }

        public override void Destroy()
        {
            voices.Clear();
        }

        public void SaveVoice(long voiceUUID, byte[] bytes)
        {
            voices[voiceUUID] = bytes;
        }

        /// <summary>
        /// Null when the clip is not stored here yet; the caller then asks the server for it.
        /// </summary>
        public byte[] ReadVoice(long voiceUUID)
        {
            byte[] bytes;
            voices.TryGetValue(voiceUUID, out bytes);
            return bytes;
        }

        public void StartRecord(Action<long, byte[], float> onComplete, Action<float> onProgress)
        {
        }

        public void StopRecord()
        {
        }

        /// <summary>
        /// Returns the clip length in seconds.
        /// </summary>
        public float PlayVoice(byte[] bytes)
        {
            return 0f;
        }

        public bool IsPlaying()
        {
            return false;
        }
    }
}
