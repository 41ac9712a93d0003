// Stand-in for Mobile Movie Texture's player: nothing is decoded. A clip "plays" for the length given by
// the player setting "movieLength" (seconds, 2 by default); while a clip is open the movie materials
// hold a texture named "_YTex".
using System.Globalization;
using UnityEngine;

namespace MMT
{
    public class MobileMovieTexture : MonoBehaviour
    {
        public string m_path;
        public Material[] m_movieMaterials = new Material[0];
        int loopCount = -1;
        float playTime;
        Texture2D frame;

        public string Path { get { return m_path; } set { m_path = value; } }
        public void SetPath(string path) { Path = path; }
        public bool Pause { get; set; }
        public bool ScanDuration { get; set; }
        public bool IsPlaying { get; private set; }
        public double Duration
        {
            get { return double.Parse(Engine.Setting("movieLength", "2"), CultureInfo.InvariantCulture); }
        }

        // -1 loops for ever; any other count stops the clip at its end.
        public void SetLoop(int loopCount) { this.loopCount = loopCount; }

        public void Play()
        {
            Engine.Print("Movie: " + Path);
            playTime = 0;
            IsPlaying = true;
            if (frame == null) frame = new Texture2D(16, 9);
            foreach (var m in m_movieMaterials) m.SetTexture("_YTex", frame);
        }

        public void Stop()
        {
            IsPlaying = false;
            foreach (var m in m_movieMaterials) m.SetTexture("_YTex", null);
        }

        void Update()
        {
            if (!IsPlaying || Pause) return;
            playTime += Time.deltaTime;
            if (playTime < Duration) return;
            if (loopCount == -1) playTime -= (float)Duration;
            else IsPlaying = false;
        }
    }
}
