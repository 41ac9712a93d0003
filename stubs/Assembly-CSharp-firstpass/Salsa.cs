// Stand-in for SALSA's 2D lip sync: while its AudioSource plays, each frame it measures the clip's
// amplitude at the source's time and shows one of four mouth sprites on its SpriteRenderer.
using UnityEngine;

namespace CrazyMinnow.SALSA
{
    public class Salsa2D : MonoBehaviour
    {
        public AudioSource audioSrc;
        public SpriteRenderer spriteRenderer;
        // RestMouth, SmallMouth, MediumMouth, LargeMouth.
        public Sprite[] sprites = new Sprite[4];
        public float[] thresholds = { 0.02f, 0.1f, 0.3f };

        public void SetAudioClip(AudioClip clip) { audioSrc.clip = clip; }
        public void Play() { audioSrc.Play(); }
        public void Stop() { audioSrc.Stop(); }

        void Awake()
        {
            spriteRenderer.sprite = sprites[0];
        }

        void Update()
        {
            int shape = 0;
            var clip = audioSrc.clip;
            if (audioSrc.isPlaying && clip != null && clip.samples > 0)
            {
                // The loudest sample over the next frame's worth of audio.
                var window = new float[System.Math.Max(1, clip.frequency / 30) * clip.channels];
                clip.GetData(window, System.Math.Min(clip.samples - 1, (int)(audioSrc.time * clip.frequency)));
                float amplitude = 0;
                foreach (float s in window) amplitude = System.Math.Max(amplitude, System.Math.Abs(s));
                while (shape < thresholds.Length && amplitude >= thresholds[shape]) shape++;
            }
            spriteRenderer.sprite = sprites[shape];
        }
    }

    public class CM_MicInput_Salsa2D : MonoBehaviour
    {
        public AudioSource audioSrc;
    }
}
