/*
 * Drives the Represent scene through scripted clicks and waits to check the flow from choosing an
 * expression, through an eight-second recording, to playback, capture and going back to earlier
 * panels. Microphone writes mic.wav and points the microphone setting at it, so every recording
 * holds a known signal: silence outside 1 s to 3 s and a 0.5-amplitude sine inside. Record builds
 * on that with the video path and a full selection and recording, and several tests start from it.
 * Other tests drive FruitAnimation directly through blend-shape weights and animation calls, or
 * check SavWav.TrimSilence on small lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RepresentTests : SceneTest
{
    /// <summary>Makes the microphone hear 8 s with loud sound from 1 s to 3 s, silence elsewhere.</summary>
    void Microphone()
    {
        // Eight seconds at 44100 Hz gives 352800 mono samples; the array starts all zero, so only
        // the range filled below is loud.
        var samples = new float[8 * 44100];
        // Indices 44100 to 132299 are seconds 1 to 3; the recording test reads sample 22050 (0.5
        // s, still zero) and sample 66150 (1.5 s, inside the sine).
        for (int i = 44100; i < 3 * 44100; i++) samples[i] = 0.5f * (float)Math.Sin(i * 0.05);
        var clip = AudioClip.Create("mic", samples.Length, 1, 44100, false, false);
        clip.SetData(samples, 0);
        // Saved under a bare name; the next line expects it in dir, which the base constructor
        // makes the current and persistent data folder.
        SavWav.Save("mic", clip);
        Engine.Settings["microphone"] = Path.Combine(dir, "mic.wav");
    }

    /// <summary>The host's video path, set apart from persistentDataPath.</summary>
    string Video() { return Directory.CreateDirectory(Path.Combine(dir, "video")).FullName; }

    /// <summary>
    /// Leaves the scene on the inquiry panel with testAudio.wav written into the video folder: it
    /// selects Sad, confirms, records and waits 8.1 s so the eight-second recording finishes.
    /// </summary>
    void Record()
    {
        Microphone();
        Engine.Settings["videoPath"] = Video();
        // The first wait lets the scene start before its buttons are clicked.
        Play("Represent", "wait 0.1", "click Sad", "click ConfirmButton", "click RecordingButton", "wait 8.1");
    }

    /// <summary>
    /// Mouth gives the mouth sprite's name and MouthOffset the pinyin mouth's vertical texture
    /// offset; the tests treat RestMouth and -0.125 as the resting values.
    /// </summary>
    static string Mouth() { return Find<SpriteRenderer>("MouthSprite").sprite.name; }
    static float MouthOffset() { return Find<MeshRenderer>("MouthPinyinMesh").material.mainTextureOffset.y; }

    [Fact]
    public void ChoosingAnExpressionPlaysItMarksItsButtonAndConfirmOpensRecording()
    {
        Play("Represent", "wait 0.1");
        // Slots are gathered once, in scene order; the Where drops objects without a ButtonSlot
        // through Unity's bool conversion of a missing component.
        var slots = Engine.SceneObjects.Select(o => o.GetComponent<ButtonSlot>()).Where(s => s).ToList();
        Assert.Equal(new[] { "Happy", "Sad", "Surprised", "Angry" }, slots.Select(s => s.label.text));
        Assert.Equal(new[] { "Happy", "Sad", "Surprised", "Angry" }, slots.Select(s => s.sprite.spriteName));
        Assert.False(Obj("ConfirmButton").activeSelf);

        Play(null, "click Sad");
        Assert.True(Find<Animation>("Character")["Sad"].time > 0);
        // Only the clicked slot, second in order, switches to SelectBoxe; the others stay gray.
        Assert.Equal(new[] { "GrayBoxe", "SelectBoxe", "GrayBoxe", "GrayBoxe" }, slots.Select(s => s.boxe.spriteName));
        Assert.True(Obj("ConfirmButton").activeSelf);

        Play(null, "click ConfirmButton");
        Assert.False(Obj("SelectExpressionPanel").activeSelf);
        Assert.True(Obj("RecordingPanel").activeSelf);
    }

    [Fact]
    public void RecordingFillsTheSliderForEightSecondsAndSavesTheWav()
    {
        Microphone();
        // Waiting 3 s before the click shows the eight seconds are counted from the recording
        // click, not from confirm.
        Play("Represent", "wait 0.1", "click Sad", "click ConfirmButton", "wait 3", "click RecordingButton");
        Assert.False(Obj("RecordingButton").activeSelf);
        Assert.True(Find<Animation>("Character").isPlaying);
        Play(null, "wait 4");
        // Four of the eight seconds gives a slider fill near 0.5.
        Assert.InRange(Find<UISlider>("RecordingSlider").value, 0.45f, 0.55f);

        Play(null, "wait 4.1");
        Assert.True(Obj("InquiryPanel").activeSelf);
        Assert.False(Obj("RecordingPanel").activeSelf);
        Assert.False(Find<Animation>("Character").isPlaying);
        // With no videoPath setting in this test, the wav is expected directly in dir.
        byte[] wav = File.ReadAllBytes(Path.Combine(dir, "testAudio.wav"));
        // Reads the 44-byte WAV header: channel count at byte 22, sample rate at 24, bits per
        // sample at 34 and data byte count at 40, with samples from byte 44.
        Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(wav, 0, 4));
        Assert.Equal(1, BitConverter.ToInt16(wav, 22));
        Assert.Equal(44100, BitConverter.ToInt32(wav, 24));
        Assert.Equal(16, BitConverter.ToInt16(wav, 34));
        // Sixteen-bit samples take two bytes each; 7.9 s to 8.2 s at 44100 Hz leaves room for
        // frame timing.
        int samples = BitConverter.ToInt32(wav, 40) / 2;
        Assert.InRange(samples, 7.9 * 44100, 8.2 * 44100);
        // Sample 22050 is 0.5 s in, inside the silent first second, so it must be exactly 0, which
        // assumes the recording starts at mic.wav's first sample.
        Assert.Equal(0, BitConverter.ToInt16(wav, 44 + 2 * 22050));
        // Sample 66150 is 1.5 s in, inside the sine: the float value scaled by 32767 and cast to
        // short, with a tolerance of 1 for rounding.
        Assert.Equal((short)(0.5f * (float)Math.Sin(66150 * 0.05) * 32767), BitConverter.ToInt16(wav, 44 + 2 * 66150), 1f);
    }

    [Fact]
    public void PlayBackMovesTheMouthWithTheLoudnessThenAsksAgain()
    {
        Record();
        Play(null, "click PlaybackButton", "wait 0.5");
        Assert.False(Obj("InquiryPanel").activeSelf);
        // Half a second into playback the sound is still in the silent first second, so the mouth
        // rests.
        Assert.Equal("RestMouth", Mouth());
        Assert.Equal(-0.125f, MouthOffset());

        // At 1.5 s the loud part plays, so the sprite and the pinyin offset leave their resting
        // values.
        Play(null, "wait 1");
        Assert.NotEqual("RestMouth", Mouth());
        Assert.NotEqual(-0.125f, MouthOffset());
        Assert.True(Find<AudioSource>("Mouth").isPlaying);

        // After the eight seconds the inquiry panel returns and the mouth AudioSource is muted.
        Play(null, "wait 7");
        Assert.True(Obj("InquiryPanel").activeSelf);
        Assert.True(Find<AudioSource>("Mouth").mute);
    }

    [Fact]
    public void NoRecordingToPlayBackLogsTheErrorAndTheInquiryStays()
    {
        Record();
        // With the recording gone the playback click cannot open the file.
        File.Delete(Path.Combine(Video(), "testAudio.wav"));
        Play(null, "click PlaybackButton", "wait 1");

        // The logged path joins the video folder and file name with a forward slash.
        Assert.True(Printed("Error: Couldn't open file " + Video() + "/testAudio.wav"));
        Assert.True(Obj("InquiryPanel").activeSelf);
    }

    [Fact]
    public void EachMakeSamplesTheMouthThenCapturesTheScreenReplayingTheSamples()
    {
        Record();
        string video = Path.Combine(Video(), "outputVideo.mp4");
        var convert = Find<SalsaConvertFruit>("Mouth");
        // The first make follows a playback, the second a new recording.
        Play(null, "click PlaybackButton", "wait 8.1");
        // Each round ends by reselecting and recording again, so a make always has a fresh
        // testAudio.wav.
        for (int make = 1; make <= 2; make++)
        {
            // Four seconds after the click the preprocess panel shows with the main camera off
            // while SalsaConvertFruit samples the mouth.
            Play(null, "click MakeButton", "wait 4");
            Assert.True(Obj("PreprocessPanel").activeSelf);
            Assert.False(Obj("Main Camera").activeSelf);
            Assert.True(convert.ispreprocessing);

            Play(null, "wait 4.1");
            Assert.False(convert.ispreprocessing);
            // Sampling spans about eight seconds after the click; 235 to 245 stored offsets leave
            // room for frame timing, and at least one must be away from rest.
            Assert.InRange(convert.materialOffseto.Count, 235, 245);
            Assert.Contains(convert.materialOffseto, o => o != -0.125f);
            Assert.True(Obj("Main Camera").activeSelf);
            Assert.True(Find<ScreenCapture>("Render").isCapturing);

            var captured = new List<float>();
            // Steps 100 frames by hand and records the pinyin offset, which must leave rest at
            // least once to show the capture replays the stored samples.
            for (int frame = 0; frame < 100; frame++)
            {
                Engine.Frame();
                captured.Add(MouthOffset());
            }
            Assert.Contains(captured, o => o != -0.125f);

            // After capture the scene returns to selection, the offsets are cleared and
            // Time.captureFramerate is back at 0.
            Play(null, "wait 4.1");
            Assert.True(Obj("SelectExpressionPanel").activeSelf);
            Assert.Empty(convert.materialOffseto);
            Assert.Equal(0, Time.captureFramerate);
            Assert.InRange(CapturedFrames(video), 195, 205);
            // Deleting the output means the second round counts only its own frames.
            File.Delete(video);
            // Record already set the microphone and video path, so these clicks are enough to
            // record again.
            Play(null, "click Sad", "click ConfirmButton", "click RecordingButton", "wait 8.1");
        }
    }

    [Fact]
    public void ReRecordAndReSelectReturnToTheirPanels()
    {
        Record();
        // RerecordingButton goes from inquiry back to the recording panel.
        Play(null, "click RerecordingButton");
        Assert.True(Obj("RecordingPanel").activeSelf);
        Assert.False(Obj("InquiryPanel").activeSelf);

        // Records again to reach the inquiry panel before testing reselect.
        Play(null, "click RecordingButton", "wait 8.1", "click ReselectExpressionButton");
        Assert.True(Obj("SelectExpressionPanel").activeSelf);
        Assert.False(Obj("InquiryPanel").activeSelf);
    }

    [Fact]
    public void FruitAnimationTakesSheetOffsetsFromBlendShapeWeights()
    {
        Play("Represent", "wait 0.1");
        var fruit = Find<FruitAnimation>("Character");
        var weights = Find<SkinnedMeshRenderer>("UVTransfer");
        // With the frame check off, each weight shows on the next frame.
        fruit.disableFrameCheck = true;
        // The asserts below read the left eye's offset and scale, the right eye's material and the
        // plain mouth's offset, which takes weight 2 as 0.25 directly.
        weights.SetBlendShapeWeight(14, 0.47f);
        weights.SetBlendShapeWeight(15, 0.1f);
        weights.SetBlendShapeWeight(12, 2f);
        weights.SetBlendShapeWeight(2, 0.25f);
        Engine.Frame();
        Material eye = Find<MeshRenderer>("LeftEye").sharedMaterial;
        Assert.StartsWith("FacialLeftEye", eye.name);
        // Compared as formatted strings, so float differences below the format's precision pass.
        Assert.Equal(new Vector2(0.125f, 0.5f).ToString(), eye.mainTextureOffset.ToString());
        Assert.Equal(2f, eye.mainTextureScale.y);
        Assert.StartsWith("DefaultRightEye", Find<MeshRenderer>("RightEye").sharedMaterial.name);
        Assert.Equal(0.25f, Find<MeshRenderer>("MouthMesh").sharedMaterial.mainTextureOffset.y);

        // A nonzero weight on shape 6 swaps the plain mouth for the pinyin mouth, whose offset
        // takes the weight.
        weights.SetBlendShapeWeight(6, 0.375f);
        Engine.Frame();
        Assert.True(Obj("MouthPinyinMesh").activeSelf);
        Assert.False(Obj("MouthMesh").activeSelf);
        Assert.Equal(0.375f, MouthOffset());

        // With the frame check a value shows only once it has held for two frames.
        fruit.disableFrameCheck = false;
        weights.SetBlendShapeWeight(6, 0);
        weights.SetBlendShapeWeight(2, 0.5f);
        // First frame after the change: the plain mouth is back but still shows the old 0.25.
        Engine.Frame();
        Assert.True(Obj("MouthMesh").activeSelf);
        Assert.Equal(0.25f, Find<MeshRenderer>("MouthMesh").sharedMaterial.mainTextureOffset.y);
        // Second frame: 0.5 has held for two frames and shows.
        Engine.Frame();
        Assert.Equal(0.5f, Find<MeshRenderer>("MouthMesh").sharedMaterial.mainTextureOffset.y);

        // Voice input keeps the pinyin mouth even at value zero.
        fruit.isVoiceInput = true;
        Engine.Frame();
        Assert.True(Obj("MouthPinyinMesh").activeSelf);
        Assert.False(Obj("MouthMesh").activeSelf);
    }

    /// <summary>
    /// Records the int argument of each OnHalf call; added to Character so the animation event
    /// added there has a receiver.
    /// </summary>
    public class Receiver : MonoBehaviour
    {
        public List<int> received = new List<int>();
        void OnHalf(int value) { received.Add(value); }
    }

    [Fact]
    public void LegacyAnimationPlaysPausesResumesStopsAndRaisesItsEvents()
    {
        Play("Represent", "wait 0.1");
        var fruit = Find<FruitAnimation>("Character");

        // A character whose Animation plays automatically plays its default state from Awake on.
        var automatic = new GameObject("Automatic");
        // Kept inactive while set up so Awake runs only at SetActive(true), after the clip and
        // meshes are assigned.
        automatic.SetActive(false);
        var auto = automatic.AddComponent<FruitAnimation>();
        auto.animation.AddClip(new AnimationClip("Idle", 2), "Idle");
        auto.animation.clip = auto.animation["Idle"].clip;
        auto.leftEyeMesh = fruit.leftEyeMesh;
        auto.rightEyeMesh = fruit.rightEyeMesh;
        auto.mouthMesh = fruit.mouthMesh;
        auto.mouthPinyinMesh = fruit.mouthPinyinMesh;
        automatic.SetActive(true);
        Assert.True(auto.isPlaying);
        Assert.Equal("Idle", auto.currentAnimationState.name);
        UnityEngine.Object.Destroy(automatic);

        var played = new List<string>();
        var completed = new List<string>();
        fruit.playEvent += (a, s) => played.Add(s.name);
        fruit.completeEvent += (a, s) => completed.Add(s.name);
        var receiver = Obj("Character").AddComponent<Receiver>();
        // Adds an OnHalf event with argument 7 to the Happy clip; receiver.received later shows it
        // fired exactly once.
        fruit.addEvent("Happy", 0.5f, "OnHalf", 7);

        fruit.play("Happy");
        Assert.True(fruit.isPlaying);
        Assert.Equal("Happy", fruit.currentAnimationState.name);
        Assert.Equal(new[] { "Happy" }, played);
        Engine.Run(0.5f);
        // Pausing after 0.5 s must freeze the state's time through a further second of running.
        fruit.pause();
        float time = fruit.currentAnimationState.time;
        Engine.Run(1);
        Assert.True(fruit.isPaused);
        Assert.Equal(time, fruit.currentAnimationState.time);
        fruit.resume();
        // Two more seconds after resuming take Happy to its end, firing the event and
        // completeEvent and leaving the character stopped.
        Engine.Run(2);
        Assert.Equal(new[] { 7 }, receiver.received);
        Assert.Equal(new[] { "Happy" }, completed);
        Assert.True(fruit.isStopped);

        // crossFade makes Sad the current state at once; stop then clears it to null.
        fruit.crossFade("Sad");
        Assert.Equal("Sad", fruit.currentAnimationState.name);
        fruit.stop();
        Assert.True(fruit.isStopped);
        Assert.Null(fruit.currentAnimationState);

        // With time scale 0, nonTimeScalePlay still advances Angry on unscaled time: near halfway
        // after 1 s and finished 1.5 s later.
        Time.timeScale = 0;
        fruit.nonTimeScalePlay("Angry");
        Engine.Run(1);
        Assert.True(fruit.nonTimeScalePlaying);
        Assert.InRange(fruit.getAnimationState("Angry").normalizedTime, 0.4f, 0.6f);
        Engine.Run(1.5f);
        Assert.False(fruit.nonTimeScalePlaying);

        // An unknown name logs an error prefixed with the object's name; the state list still
        // holds four states with Happy as default.
        fruit.play("Missing");
        Assert.True(Printed("Error: Character, animation clip not found : Missing"));
        Assert.Equal(4, fruit.animationStates.Length);
        Assert.Equal("Happy", fruit.defaultAnimationState.name);
    }

    [Fact]
    public void TrimSilenceCutsQuietSamplesAtBothEnds()
    {
        // Threshold 0.02 trims 0 and 0.01 from the front and 0.02 and 0 from the back, so values
        // equal to the threshold count as quiet, while the inner 0 stays.
        var trimmed = SavWav.TrimSilence(new List<float> { 0, 0.01f, -0.5f, 0, 0.3f, 0.02f, 0 }, 0.02f, 1, 44100);
        var samples = new float[trimmed.samples];
        trimmed.GetData(samples, 0);
        Assert.Equal(new[] { -0.5f, 0, 0.3f }, samples);

        // When every sample is quiet the clip has zero samples.
        var silent = SavWav.TrimSilence(new List<float> { 0, 0.01f }, 0.02f, 1, 44100);
        Assert.Equal(0, silent.samples);
    }
}
