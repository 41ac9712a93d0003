using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RenderTests : SceneTest
{
    string Record(int frames)
    {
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
        Assert.Equal("Host: quitUnity()", Engine.Output.Last(l => l.StartsWith("Host:")));
        Assert.True(Engine.HasQuit);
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
        int frames = 0;
        while (Time.timeScale != 0 && frames++ < 2000) Engine.Frame();
        Assert.True(Find<ScreenCapture>("Render").isPaused);
        Assert.Equal(49, Find<RendererFrameAnimation>("BB_Girl_Face").frameCount);
        float held = Time.time;
        int captured = Find<ScreenCapture>("Render").capturedCount;
        Engine.Frame();
        Assert.Equal(held, Time.time);
        while (Time.timeScale == 0 && frames++ < 2000) Engine.Frame();
        Assert.Equal(49, Find<RendererFrameAnimation>("BB_Girl_Face").frameCount);

        Engine.Run(30);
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
        Play("_LoadLevel", "wait 60");

        Assert.True(Printed("Host: onUnityEvent(5 RenderingDone)"));
        Assert.True(Engine.HasQuit);
        Assert.False(File.Exists(Path.Combine(dir, "outputVideo.mp4")));
    }

    [Fact]
    public void WithoutFramesControl2AndControl4QuitAtOnce()
    {
        foreach (string scene in new[] { "Birthday_Boy", "Face" })
        {
            Engine.Reset();
            Scenes.Register();
            Record(0);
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
        Play("Face", "wait 7.5");
        Assert.True(Obj("Square_Face").activeSelf);
        Assert.False(Obj("BB_Face").activeSelf);
        Assert.False(Engine.HasQuit);

        Play(null, "wait 1");
        AssertRendered(video);
        Assert.InRange(CapturedFrames(video), 195, 205);
    }

    [Fact]
    public void ZALVILIOBirthdayLoadsEveryFrameInOrderThenRenders()
    {
        string video = Record(0);
        string frames = Frames(1);
        File.Copy(Path.Combine(System.AppContext.BaseDirectory, "data", "face8.jpg"), Path.Combine(frames, "img000002.jpg"));
        Engine.Settings["sceneName"] = "ZALVILIO_Birthday";
        Play("_LoadLevel", "wait 1");

        Assert.True(Printed("Host: onUnityEvent(2 InitializeStart)"));
        Assert.Equal(Engine.Output.IndexOf("Host: onUnityEvent(3 InitializeDone)") + 1,
            Engine.Output.IndexOf("Host: onUnityEvent(4 RenderingStart)"));
        var face = Find<SkinnedMeshRendererFrameAnimation>("BB_Boy_Face");
        Assert.Equal(new[] { 4, 8 }, face.textures.Select(t => t.width).OrderBy(w => w));

        Play(null, "wait 14");
        Assert.Contains(face.textures, t => t == Find<SkinnedMeshRenderer>("BB_Boy_Face").material.mainTexture);
        Play(null, "wait 30");
        AssertRendered(video);
        Assert.True(CapturedFrames(video) > 100);
    }

    [Fact]
    public void ZALVILIOQuitsWithVideoFailedWhenAFrameCannotLoad()
    {
        Record(0);
        string frames = Frames(1);
        File.Copy(Path.Combine(frames, "img000001.jpg"), Path.Combine(frames, "img000003.jpg"));
        Play("ZALVILIO_Face", "wait 1");

        Assert.True(Printed("Error: Couldn't open file " + frames + "/img000002.jpg, url: file://" + frames + "/img000002.jpg"));
        Assert.True(Printed("Host: setErrorState(0 VideoFailed)"));
        Assert.Equal("Host: quitUnity()", Engine.Output.Last(l => l.StartsWith("Host:")));
        Assert.False(Printed("RenderingStart"));
    }

    [Fact]
    public void ZALVILIOFaceEndsEightSecondsAfterRenderingStarts()
    {
        string video = Record(3);
        Engine.Settings["faceType"] = "1";
        Engine.Settings["sceneName"] = "ZALVILIO_Face";
        Play("_LoadLevel", "wait 7.9");
        Assert.True(Obj("Adult_Boy_Face").activeSelf);
        Assert.False(Engine.HasQuit);

        Play(null, "wait 0.5");
        AssertRendered(video);
        Assert.InRange(CapturedFrames(video), 195, 205);
    }
}
