using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using SharpDX;
using SharpDX.Multimedia;
using SharpDX.XAudio2;
using System.Runtime.InteropServices.WindowsRuntime;
using System.IO;

namespace Rummi.Helpers
{

   /// <summary>
   /// Audio Playing Manager Class
   /// </summary>
   public class WaveManager : IDisposable
   {
      private XAudio2 _xAudio;
      private Dictionary<string, AudioBufferAndMetaData> _buffers = new Dictionary<string, AudioBufferAndMetaData>();

      /// <summary>
      /// Volume applies to the mastering voice, so it scales every sound played through this
      /// engine.
      /// </summary>
      public WaveManager(float volume)
      {
         // initializing XAudio2 engine
         _xAudio = new XAudio2();
         // initializing Mastering Voice
         MasteringVoice mVoice = new MasteringVoice(_xAudio, 2, 44100, null);
         mVoice.SetVolume(volume, 0);
         // starting playback etc
         _xAudio.StartEngine();
      }

      /// <summary>
      /// Deserializes and loads the wav file into memory, and associates the wav with an event
      /// </summary>
      /// <param name="key">The event</param>
      /// <param name="path">The file to deserialize and load into memory</param>
      public void LoadWave(string key, string path)
      {
         AudioBufferAndMetaData audioBuffer = this.GetBuffer(path);
         // Dictionary.Add throws on a duplicate key, so each key can be loaded only once.
         _buffers.Add(key, audioBuffer);
      }

      private sealed class AudioBufferAndMetaData : AudioBuffer
      {
         /// <summary>
         /// Gets or sets WaveFormat property
         /// </summary>
         /// <value>WAVE Format</value>
         public WaveFormat WaveFormat { get; set; }

         /// <summary>
         /// Gets or sets DecodedPacketsInformation property
         /// </summary>
         /// <value>The Decoded Packets Information</value>
         public uint[] DecodedPacketsInfo { get; set; }
      }

      /// <summary>
      /// Plays a wav file associated with the event
      /// </summary>
      /// <param name="key">The event associated with the wav</param>
      public void PlayWave(string key)
      {
         // An unknown key throws KeyNotFoundException.
         AudioBufferAndMetaData buffer = _buffers[key];
         // A new voice per call lets the same sound overlap with itself.
         SourceVoice sourceVoice = new SourceVoice(_xAudio, buffer.WaveFormat, true);
         sourceVoice.SubmitSourceBuffer(buffer, buffer.DecodedPacketsInfo);
         // The voice is freed once its buffer has finished playing, off the audio thread that
         // raises BufferEnd, since a voice may not be destroyed from within its own callback.
         sourceVoice.BufferEnd += (ptr) => Task.Run(() => sourceVoice.DestroyVoice());
         sourceVoice.Start();
      }

      /// <summary>
      /// Like PlayWave, but the returned task completes when the sound has finished.
      /// </summary>
      public Task PlayWaveAsync(string key)
      {
         TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
         // The indexer throws for an unknown key before the null check is reached.
         AudioBufferAndMetaData buffer = _buffers[key];
         if (buffer == null)
         {
            tcs.SetException(new ArgumentNullException());
         }
         else
         {
            SourceVoice sourceVoice = new SourceVoice(_xAudio, buffer.WaveFormat, true);
            sourceVoice.SubmitSourceBuffer(buffer, buffer.DecodedPacketsInfo);
            // Declared first and assigned afterwards so the lambda can refer to itself to
            // unsubscribe.
            Action<IntPtr> onBufferEnd = null;
            onBufferEnd = (ptr) =>
            {
               // Unsubscribes before destroying the voice, so the task result is set exactly once.
               sourceVoice.BufferEnd -= onBufferEnd;
               Task.Run(() => sourceVoice.DestroyVoice());

               tcs.SetResult(true);
            };

            sourceVoice.BufferEnd += onBufferEnd;
            sourceVoice.Start();
         }
         return tcs.Task;
      }


      /// <summary>
      /// Deserializes a wav file, and wraps it inside an instance of type AudioBufferAndMetaData.
      /// This instance can be submitted to the SourceVoice for playback 
      /// </summary>
      /// <param name="soundfile">The file to deserialize</param>
      private AudioBufferAndMetaData GetBuffer(string soundfile)
      {
         // Both streams are disposed on return; the audio data survives in the DataStream taken
         // from ToDataStream.
         using (var stream = new SharpDX.IO.NativeFileStream(
            soundfile, SharpDX.IO.NativeFileMode.Open, SharpDX.IO.NativeFileAccess.Read, SharpDX.IO.NativeFileShare.Read))
         using (var soundStream = new SoundStream(stream))
         {
            return new AudioBufferAndMetaData
            {
               Stream = soundStream.ToDataStream(),
               AudioBytes = (int)soundStream.Length,
               Flags = BufferFlags.EndOfStream,
               WaveFormat = soundStream.Format,
               DecodedPacketsInfo = soundStream.DecodedPacketsInfo,
            };
         }
      }

      public void Dispose()
      {
         _xAudio.Dispose();
      }
   }
}
