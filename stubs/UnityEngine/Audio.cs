// Stand-in for Unity's audio: AudioSource plays in game time (no sound leaves the machine: each clip
// that starts writes one line to standard output, with a one-shot's volume scale), AudioClip (name
// and length, from a WAV header or AudioClip.Create), AudioListener and AudioLowPassFilter.
using System;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public int channels { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };

        /// <summary>Reads the sample count and rate from a WAV file's fmt and data chunks.</summary>
        internal static AudioClip DeWav(string nombre, byte[] b)
        {
            int canales = 1, frecuencia = 44100, bits = 16, datos = 0;
            for (int i = 12; i + 8 <= b.Length;)
            {
                string id = System.Text.Encoding.ASCII.GetString(b, i, 4);
                int largo = BitConverter.ToInt32(b, i + 4);
                if (id == "fmt ") { canales = BitConverter.ToInt16(b, i + 10); frecuencia = BitConverter.ToInt32(b, i + 12); bits = BitConverter.ToInt16(b, i + 22); }
                else if (id == "data") datos = largo;
                i += 8 + largo + (largo & 1);
            }
            return Create(nombre, datos / (canales * bits / 8), canales, frecuencia, false);
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, spatialBlend;
        public bool loop, playOnAwake = true, bypassEffects, bypassListenerEffects, bypassReverbZones, ignoreListenerVolume;
        public AudioRolloffMode rolloffMode;
        [NonSerialized] bool sonando;
        [NonSerialized] float inicio, desde;

        public bool isPlaying => sonando && isActiveAndEnabled && clip != null && (loop || Time.time - inicio < clip.length);
        /// <summary>The playback position; set while stopped, it is where the next Play starts.</summary>
        public float time
        {
            get => isPlaying ? (Time.time - inicio) % Math.Max(clip.length, 1e-6f) : desde;
            set { if (isPlaying) inicio = Time.time - value; else desde = value; }
        }
        public int timeSamples
        {
            get => clip == null ? 0 : (int)(time * clip.frequency);
            set { if (clip != null && clip.frequency > 0) time = (float)value / clip.frequency; }
        }

        public void Play()
        {
            if (!isActiveAndEnabled || clip == null) return;
            sonando = true;
            inicio = Time.time - desde;
            desde = 0;
            Suena(clip);
        }
        /// <summary>Stopping a playing source rewinds it; stopping a stopped one keeps where it would start.</summary>
        public void Stop()
        {
            if (isPlaying) desde = 0;
            sonando = false;
        }
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
        public void PlayOneShot(AudioClip c, float volumeScale)
        {
            if (isActiveAndEnabled && c != null) Suena(c, volumeScale);
        }
        /// <summary>A one-shot's volume scale other than 1 follows the source's name.</summary>
        void Suena(AudioClip c, float escala = 1f) =>
            Console.WriteLine("Suena " + c.name + " (" + gameObject.name + ")" + (escala != 1f ? " x" + escala.ToString(System.Globalization.CultureInfo.InvariantCulture) : ""));

        internal override void AlActivar() { if (playOnAwake && clip != null) Play(); }
        internal override void AlDesactivar() => sonando = false;
    }

    public class AudioListener : Behaviour
    {
        public static bool pause;
        public static float volume = 1f;
    }

    public class AudioLowPassFilter : Behaviour { }
}
