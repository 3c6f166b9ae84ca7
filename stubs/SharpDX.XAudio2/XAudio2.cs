// Stands in for SharpDX.XAudio2 (the XAudio2 audio device). There is no audio device here:
// creating the engine throws, so the voices below are never reached.
using System;
using SharpDX;
using SharpDX.Multimedia;

namespace SharpDX.XAudio2
{
    public class XAudio2 : IDisposable
    {
        public XAudio2() { throw new NotSupportedException("no audio device"); }
        public void StartEngine() { }
        public void Dispose() { }
    }

    public class MasteringVoice
    {
        public MasteringVoice(XAudio2 device, int inputChannels, int inputSampleRate, string deviceId) { }
        public void SetVolume(float volume, int operationSet) { }
    }

    public class SourceVoice
    {
        public SourceVoice(XAudio2 device, WaveFormat sourceFormat, bool enableCallback) { }
        public event Action<IntPtr> BufferEnd;
        public void SubmitSourceBuffer(AudioBuffer bufferRef, uint[] decodedXMWAPacketInfo) { }
        public void Start() { }
        public void DestroyVoice() { }
    }

    public class AudioBuffer
    {
        public DataStream Stream { get; set; }
        public int AudioBytes { get; set; }
        public BufferFlags Flags { get; set; }
    }

    [Flags]
    public enum BufferFlags { None = 0, EndOfStream = 64 }
}
