// Stand-in for Unity's audio: clips hold real float samples, sources keep time with the game, the
// microphone is a device stand-in that hands back a WAV file (player setting "microphone") or silence.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float[] data;
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency == 0 ? 0 : (float)samples / frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            return new AudioClip
            {
                name = name,
                samples = lengthSamples,
                channels = channels,
                frequency = frequency,
                data = new float[lengthSamples * channels]
            };
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            Array.Clear(data, 0, data.Length);
            Array.Copy(this.data, start, data, 0, Math.Max(0, Math.Min(data.Length, this.data.Length - start)));
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            Array.Copy(data, 0, this.data, start, Math.Max(0, Math.Min(data.Length, this.data.Length - start)));
            return true;
        }

        // Reads a PCM WAV file (8 or 16 bit) into a clip.
        internal static AudioClip FromWav(byte[] bytes, string name)
        {
            if (bytes.Length < 12 || Encoding.ASCII.GetString(bytes, 0, 4) != "RIFF" || Encoding.ASCII.GetString(bytes, 8, 4) != "WAVE")
                throw new InvalidDataException("not a WAV file");
            int channels = 1, rate = 44100, bits = 16, pos = 12;
            while (pos + 8 <= bytes.Length)
            {
                string id = Encoding.ASCII.GetString(bytes, pos, 4);
                int size = BitConverter.ToInt32(bytes, pos + 4);
                int body = pos + 8;
                if (id == "fmt ")
                {
                    channels = BitConverter.ToInt16(bytes, body + 2);
                    rate = BitConverter.ToInt32(bytes, body + 4);
                    bits = BitConverter.ToInt16(bytes, body + 14);
                }
                else if (id == "data")
                {
                    size = Math.Min(size, bytes.Length - body);
                    int count = size / (bits / 8);
                    var clip = Create(name, count / channels, channels, rate, false, false);
                    for (int i = 0; i < clip.data.Length; i++)
                        clip.data[i] = bits == 8 ? (bytes[body + i] - 128) / 128f : BitConverter.ToInt16(bytes, body + 2 * i) / 32768f;
                    return clip;
                }
                pos = body + size + (size & 1);
            }
            throw new InvalidDataException("WAV file without data");
        }
    }

    public sealed class AudioSource : Behaviour
    {
        bool playing;
        float delay;
        public AudioClip clip;
        public bool mute;
        public bool loop;
        public float time;
        public bool isPlaying { get { return playing; } }

        public void Play() { PlayDelayed(0); }
        public void PlayDelayed(float delay)
        {
            playing = true;
            time = 0;
            this.delay = delay;
        }
        public void Stop()
        {
            playing = false;
            time = 0;
        }

        internal override void EngineTick(float deltaTime)
        {
            if (!playing || AudioListener.pause) return;
            if (delay > 0)
            {
                delay -= deltaTime;
                return;
            }
            time += deltaTime;
            float length = clip == null ? 0 : clip.length;
            if (time < length) return;
            if (loop && length > 0) time %= length;
            else Stop();
        }
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    public static class Microphone
    {
        /// <summary>
        /// No device is opened. The clip is filled once, at start, from the WAV named by the
        /// "microphone" setting, mixed down to mono and cut to lengthSec, and loop is ignored;
        /// Unity keeps writing live input into the clip while it records.
        /// </summary>
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            var clip = AudioClip.Create(deviceName, lengthSec * frequency, 1, frequency, false, false);
            string file = Engine.Setting("microphone", null);
            if (file != null)
            {
                var heard = AudioClip.FromWav(File.ReadAllBytes(file), deviceName);
                var samples = new float[heard.samples * heard.channels];
                heard.GetData(samples, 0);
                var mono = new float[Math.Min(heard.samples, clip.samples)];
                for (int i = 0; i < mono.Length; i++)
                    for (int c = 0; c < heard.channels; c++) mono[i] += samples[i * heard.channels + c] / heard.channels;
                clip.SetData(mono, 0);
            }
            return clip;
        }
        /// <summary>
        /// Does nothing here, while Unity stops recording on that device.
        /// </summary>
        public static void End(string deviceName) { }
    }
}
