/*
 * Runs the render scenes against prepared frame folders and checks the host calls, the batching of
 * face frames and the captured video. Record turns on recording into the test directory and
 * returns the expected output path; AssertRendered checks the normal end; Batches steps the engine
 * one frame at a time and collects the size of each new batch of face textures. The failing cases
 * expect an error line, a VideoFailed state or an immediate quit, with RenderingStart never
 * printed.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RenderTests : SceneTest
{
    string Record(int frames)
    {
        // Frames is called only for a positive count, so Record(0) leaves the frames folder to the
        // test.
        if (frames > 0) Frames(frames);
        Engine.Settings["playMode"] = "1";
        Engine.Settings["videoPath"] = dir;
        return Path.Combine(dir, "outputVideo.mp4");
    }

    static void AssertRendered(string video)
    {
        Assert.True(Printed("Host: onUnityEvent(3 InitializeDone)"));
        Assert.True(Printed("Host: onUnityEvent(4 RenderingStart)"));
        Assert.True(Printed("Host: onUnityEvent(5 RenderingDone)"));
        Assert.True(Printed("Host: setOutputVideoPath(" + video + ")"));
        // quitUnity must be the last host call, after RenderingDone and the output path.
        Assert.Equal("Host: quitUnity()", Engine.Output.Last(l => l.StartsWith("Host:")));
        Assert.True(Engine.HasQuit);
    }

    /// <summary>
    /// Runs the render until the host quits and gives the size of each batch that the face played.
    /// While the next batch loads, time and capture hold and the face keeps no texture of the last.
    /// </summary>
    static int[] Batches(string face)
    {
        var animation = Find<RendererFrameAnimation>(face);
        var batches = new System.Collections.Generic.List<int>();
        // The 5000-frame cap ends the loop if the host never quits.
        for (int frames = 0; !Engine.HasQuit && frames < 5000; frames++)
        {
            // held notes whether time was frozen before this frame, so a frozen frame must leave
            // Time.time unchanged.
            bool held = Time.timeScale == 0;
            float time = Time.time;
            Texture2D[] played = animation.textures;
            Engine.Frame();
            if (held) Assert.Equal(time, Time.time);
            if (Time.timeScale == 0)
            {
                Assert.True(Find<ScreenCapture>("Render").isPaused);
                Assert.Null(animation.textures);
            }
            else if (animation.textures != null && animation.textures != played) batches.Add(animation.textures.Length);
        }
        return batches.ToArray();
    }

    [Fact]
    public void BirthdayFromTheLoadLevelRendersTheGirlInBatchesForTheHost()
    {
        string video = Record(120);
        Engine.Settings["sceneName"] = "Birthday_Girl";
        Engine.Settings["faceType"] = "4";
        Play("_LoadLevel", "wait 1");
        Assert.Equal("Birthday_Girl", Engine.CurrentScene);
        Assert.True(Obj("Girl").activeSelf);
        Assert.True(Obj("BB_Girl_Face").activeSelf);

        // The first batch plays from 20.2 s; when it ends, time and capture hold while the next loads.
        // Every frame plays once: frames 1-49, 50-99 and 100-120.
        Assert.Equal(new[] { 49, 50, 21 }, Batches("BB_Girl_Face"));
        AssertRendered(video);
        Assert.True(Printed("Host: setInitializeProgress("));
        Assert.True(Printed("Host: setRenderingProgress("));
        Assert.True(Obj("PeiJueGirl").activeSelf);
        Assert.True(Find<ParticleSystem>("TemplateEffect").isPlaying);
        Assert.StartsWith("No video encoded", File.ReadLines(video).First());
        Assert.InRange(CapturedFrames(video), 500, 1000);
    }

    [Fact]
    public void BirthdayInPreviewModeCapturesNothing()
    {
        Frames(10);
        Engine.Settings["videoPath"] = dir;
        Engine.Settings["sceneName"] = "Birthday_Boy";
        // Without playMode the scene only previews: its ten frames load in one go and no video
        // file is written.
        Play("_LoadLevel", "wait 60");

        // Fewer than 50 frames: all of them load, then the render starts once.
        Assert.Single(Engine.Output, l => l == "Host: onUnityEvent(3 InitializeDone)");
        Assert.Equal(10, Find<RendererFrameAnimation>("BB_Boy_Face").frameCount);
        Assert.True(Printed("Host: onUnityEvent(5 RenderingDone)"));
        Assert.True(Engine.HasQuit);
        Assert.False(File.Exists(Path.Combine(dir, "outputVideo.mp4")));
    }

    [Fact]
    public void WithoutFramesControl2AndControl4QuitAtOnce()
    {
        foreach (string scene in new[] { "Birthday_Boy", "Face" })
        {
            // Reset and Register start each scene on a fresh engine, so output from the previous
            // scene cannot satisfy the checks.
            Engine.Reset();
            Scenes.Register();
            Record(0);
            // framesPath names an empty folder, so there are no input frames.
            Engine.Settings["framesPath"] = Path.Combine(dir, "empty");
            Play(scene, "wait 1");
            Assert.True(Printed("Error: inputFramesCount == 0"));
            Assert.True(Engine.HasQuit);
            Assert.False(Printed("RenderingStart"));
        }
    }

    [Fact]
    public void UnwritableVideoPathFailsTheCapture()
    {
        Record(10);
        // The video folder does not exist, so capture fails, the host gets a null output path and
        // VideoFailed.
        Engine.Settings["videoPath"] = Path.Combine(dir, "missing", "folder");
        Play("Birthday_Boy", "wait 5");

        Assert.True(Printed("Error: ZALVILIONativePlugin.beginCapture ErrorCode: 0"));
        Assert.True(Printed("Host: setOutputVideoPath(null)"));
        Assert.True(Printed("Host: setErrorState(0 VideoFailed)"));
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void FaceVideoWithControl2EndsEightSecondsAfterPlaybackStarts()
    {
        string video = Record(10);
        Engine.Settings["faceType"] = "7";
        // The Face scene must still run at 7.5 s and have quit by 8.5 s, with about 200 frames
        // captured.
        Play("Face", "wait 7.5");
        Assert.True(Obj("Square_Face").activeSelf);
        Assert.False(Obj("BB_Face").activeSelf);
        Assert.Equal(10, Find<RendererFrameAnimation>("Square_Face").frameCount);
        Assert.False(Engine.HasQuit);

        Play(null, "wait 1");
        AssertRendered(video);
        Assert.InRange(CapturedFrames(video), 195, 205);
    }

    [Fact]
    public void FaceVideoWithControl2PlaysEveryFrameOfTheSelectedFaceInBatches()
    {
        string video = Record(120);
        Engine.Settings["faceType"] = "3";
        Play("Face");

        Assert.Equal(new[] { 49, 50, 21 }, Batches("Square_Face"));
        AssertRendered(video);
    }

    [Fact]
    public void ZALVILIOBirthdayLoadsEveryFrameInOrderThenRenders()
    {
        string video = Record(0);
        string frames = Frames(1);
        // The copied frame and the one from Frames(1) give the face two textures, of widths 4 and
        // 8 in either order.
        File.Copy(Path.Combine(System.AppContext.BaseDirectory, "data", "face8.jpg"), Path.Combine(frames, "img000002.jpg"));
        Engine.Settings["sceneName"] = "ZALVILIO_Birthday";
        Play("_LoadLevel", "wait 1");

        Assert.True(Printed("Host: onUnityEvent(2 InitializeStart)"));
        // RenderingStart must be the very next output line after InitializeDone.
        Assert.Equal(Engine.Output.IndexOf("Host: onUnityEvent(3 InitializeDone)") + 1,
            Engine.Output.IndexOf("Host: onUnityEvent(4 RenderingStart)"));
        var face = Find<SkinnedMeshRendererFrameAnimation>("BB_Boy_Face");
        Assert.Equal(new[] { 4, 8 }, face.textures.Select(t => t.width).OrderBy(w => w));

        Play(null, "wait 14");
        // Within 14 s one of those textures is on the face's material.
        Assert.Contains(face.textures, t => t == Find<SkinnedMeshRenderer>("BB_Boy_Face").material.mainTexture);
        Play(null, "wait 30");
        AssertRendered(video);
        Assert.True(CapturedFrames(video) > 100);
    }

    [Fact]
    public void AFrameThatCannotLoadQuitsWithVideoFailed()
    {
        string frames = Frames(1);
        // Copying frame 1 to frame 3 leaves img000002 missing, so with the {0:D6} pattern and a
        // count of 3 only the middle request fails, through WWW's "Couldn't open file" message.
        File.Copy(Path.Combine(frames, "img000001.jpg"), Path.Combine(frames, "img000003.jpg"));
        // Textures: loading ends when every request has finished, the failed one too; clear then
        // destroys the loaded textures.
        var textures = new Textures();
        textures.load("file://" + frames + "/img{0:D6}.jpg", 3, null);
        Engine.Run(0.1f);
        Assert.False(textures.isLoading);
        Assert.False(textures.isLoadDone);
        // textures[0] is the first frame; after clear it compares equal to null, which for a Unity
        // object means it was destroyed.
        Texture2D loaded = textures[0];
        textures.clear();
        Assert.Equal(0, textures.count);
        Assert.True(loaded == null);

        foreach (string scene in new[] { "ZALVILIO_Face", "Face", "Birthday_Boy" })
        {
            Engine.Reset();
            Scenes.Register();
            Record(0);
            Engine.Settings["framesPath"] = frames;
            Play(scene, "wait 1");

            // The error joins WWW's failure text with the url, and each scene sets VideoFailed and
            // quits before rendering starts.
            Assert.True(Printed("Error: Couldn't open file " + frames + "/img000002.jpg, url: file://" + frames + "/img000002.jpg"));
            Assert.True(Printed("Host: setErrorState(0 VideoFailed)"));
            Assert.Equal("Host: quitUnity()", Engine.Output.Last(l => l.StartsWith("Host:")));
            Assert.False(Printed("RenderingStart"));
        }
    }

    [Fact]
    public void ZALVILIOFaceEndsEightSecondsAfterRenderingStarts()
    {
        string video = Record(3);
        Engine.Settings["faceType"] = "1";
        Engine.Settings["sceneName"] = "ZALVILIO_Face";
        // The scene must still run at 7.9 s and have quit by 8.4 s, about eight seconds after
        // rendering started.
        Play("_LoadLevel", "wait 7.9");
        Assert.True(Obj("Adult_Boy_Face").activeSelf);
        Assert.False(Engine.HasQuit);

        Play(null, "wait 0.5");
        AssertRendered(video);
        Assert.InRange(CapturedFrames(video), 195, 205);
    }
}
