/*
 * Runs the TVS scene with its own StreamingAssets folder and checks clip choice, key presses,
 * answer clicks, file checks and quitting through the printed Movie lines and the log files the
 * scene writes into dir. Start writes an empty Config.json unless told not to, sets the streaming
 * assets path and loads the scene; each test begins with it. Log reads a log file from dir, and
 * tests quit first so the logs are written. CheckAndMakeMissing runs the file check, creates an
 * empty file for each name in the miss log, then restarts the engine so the next check sees them.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TVSTests : SceneTest
{
    /// <summary>
    /// The five logs the scene creates in dir; tests check they exist at start and are closed after
    /// quit.
    /// </summary>
    static readonly string[] logs = { "miss_file.log", "cannot_open.log", "cmd_from_server.log", "cmd_send_to_server.log", "common.log" };

    void Start(bool config = true)
    {
        // An empty JSON object is enough for the config to load; without it the error goes to
        // common.log.
        if (config) File.WriteAllText(Path.Combine(dir, "Config.json"), "{}");
        Engine.Settings["streamingAssetsPath"] = Directory.CreateDirectory(Path.Combine(dir, "StreamingAssets")).FullName;
        Play("TVS", "wait 0.2");
    }

    string Log(string name) { return File.ReadAllText(Path.Combine(dir, name)); }

    [Fact]
    public void StartPlaysTheStartClipCreatesTheLogsAndHoldsTheFirstClip()
    {
        Start();
        Assert.True(Printed("Movie: B_CAM_Round2_teamB_Start_Wormhole_A_level1_A1_Open.ogv"));
        Assert.All(logs, name => Assert.True(File.Exists(Path.Combine(dir, name))));
        Assert.True(Printed("Log: backcamera"));
        // After the start clip the player holds the first idle clip, paused.
        Assert.Equal("Movie: B_CAM_Round2_teamA_A_A1_Idle.ogv", Engine.Output.Last(l => l.StartsWith("Movie:")));
        Assert.True(Find<MMT.MobileMovieTexture>("VideoPlayer").Pause);
        Assert.False(Screen.showCursor);

        // Five more seconds start no new clip: two Movie lines in all.
        Play(null, "wait 5");
        Assert.Equal(2, Engine.Output.Count(l => l.StartsWith("Movie:")));
    }

    [Fact]
    public void WithoutConfigTheErrorIsLoggedAndPlayGoesOn()
    {
        Start(false);
        Play(null, "wait 2", "quit");
        Assert.Contains("load config error, Couldn't open file " + dir + "/Config.json", Log("common.log"));
        Assert.True(Printed("Movie: B_CAM_Round2_teamA_A_A1_Idle.ogv"));
        // Without the config the idle clip plays instead of holding paused.
        Assert.False(Find<MMT.MobileMovieTexture>("VideoPlayer").Pause);
    }

    [Fact]
    public void KeyEEntersTheSceneWithTheWormholeThenLoopsTheQuestionIdle()
    {
        Start();
        Play(null, "key E", "wait 0.1");
        Assert.Equal("Movie: B_CAM_Round2_teamA_Start_Wormhole_A_Level1_A1_Open.ogv", Engine.Output.Last(l => l.StartsWith("Movie:")));
        // The waits take the wormhole clip to its end, after which the question idle plays.
        Play(null, "wait 2", "wait 4.5");
        Assert.Equal("Movie: B_CAM_Round2_teamA_A_A1_Idle.ogv", Engine.Output.Last(l => l.StartsWith("Movie:")));
        Assert.True(Find<MMT.MobileMovieTexture>("VideoPlayer").IsPlaying);
        Play(null, "quit");
        Assert.Contains("Server called enterScene", Log("cmd_from_server.log"));
        Assert.Contains("readyForQuestion was called", Log("cmd_send_to_server.log"));
    }

    [Fact]
    public void RightAndWrongClicksPlayTheirClipsThroughEveryLevel()
    {
        Start();
        // A wrong click plays the Mistake clip, and after it the idle returns.
        Play(null, "key E", "wait 2.1", "click ErrorButton", "wait 2.1");
        Assert.True(Printed("Movie: B_CAM_Round2_teamA_A_A1_Mistake.ogv"));
        Play(null, "wait 2.1");
        Assert.Equal("Movie: B_CAM_Round2_teamA_A_A1_Idle.ogv", Engine.Output.Last(l => l.StartsWith("Movie:")));

        // Sixteen right answers walk levels A to D of four questions each; round2Score ends at 32,
        // two points per answer.
        for (int i = 0; i < 16; i++) Play(null, "click RightButton", "wait 4.2");
        Assert.True(Printed("Movie: B_CAM_Round2_teamA_A_A1_Successful_A2_Open.ogv"));
        Assert.True(Printed("Movie: B_CAM_Round2_teamA_A_A4_Successful_Wormhole_B_Level2_B1_Open.ogv"));
        Assert.True(Printed("Movie: B_CAM_Round2_teamA_C_C4_Successful_Wormhole_D_Level4_D1_Open.ogv"));
        Assert.True(Printed("Movie: B_CAM_Round2_teamA_D_D4_Successful.ogv"));
        Assert.Equal("Movie: B_CAM_Round2_teamA_D_D4_Successful_Idle.ogv", Engine.Output.Last(l => l.StartsWith("Movie:")));
        Assert.Equal(32, Find<MobileVideoController>("VideoPlayer").round2Score);
    }

    /// <summary>Checks the files, quits and makes a blank file for every name the miss log holds.</summary>
    void CheckAndMakeMissing()
    {
        Play(null, "click CheckButton", "quit");
        foreach (string line in File.ReadAllLines(Path.Combine(dir, "miss_file.log")))
        {
            // A miss log line gives its file name either after "VideoName = ", which is 12
            // characters long, or as its last comma-separated field.
            string name = line.Contains("VideoName = ") ? line.Substring(line.IndexOf("VideoName = ") + 12) : line.Split(',').Last();
            string path = Path.Combine(dir, "StreamingAssets", name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "");
        }
        // Reset and re-register so the restarted scene checks again against the new files.
        Engine.Reset();
        Scenes.Register();
        Start();
    }

    [Fact]
    public void CheckVideoFilesPassesWithEveryClipAndStopsOnAMissingOne()
    {
        Start();
        // Two rounds of checking and making the listed files before the final check must pass.
        CheckAndMakeMissing();
        CheckAndMakeMissing();
        Play(null, "click CheckButton");
        Assert.False(Obj("MissFileLabel").activeSelf);
        Assert.True(Find<MobileVideoController>("VideoPlayer").enabled);
        Play(null, "quit");
        Assert.Contains("checkRound2VideoFiles Successful!!", Log("common.log"));

        // Removing one clip makes the check fail: the label shows, the controller is disabled and
        // the miss log ends with that name.
        string missing = "B_CAM_Round2_teamB_C_C3_Speed.ogv";
        File.Delete(Path.Combine(dir, "StreamingAssets", missing));
        Engine.Reset();
        Scenes.Register();
        Start();
        Play(null, "click CheckButton", "quit");
        Assert.True(Obj("MissFileLabel").activeSelf);
        Assert.Equal("第1集视频文件缺失", Text("MissFileLabel"));
        Assert.False(Find<MobileVideoController>("VideoPlayer").enabled);
        Assert.EndsWith("VideoName = " + missing, File.ReadAllLines(Path.Combine(dir, "miss_file.log")).Last());
    }

    [Fact]
    public void QuitFlushesAndClosesTheLogs()
    {
        Start();
        Play(null, "key E", "wait 0.1");
        // Nothing reaches common.log before quit; quitting writes the buffered line with a CRLF
        // ending.
        Assert.DoesNotContain("Now playing", Log("common.log"));
        Play(null, "quit");
        Assert.Contains("######Now playing B_CAM_Round2_teamA_Start_Wormhole_A_Level1_A1_Open.ogv\r\n", Log("common.log"));
        // FileIsOpen returning 0 for each log shows quit closed them all.
        Assert.All(logs, name => Assert.Equal(0, FileStatus.FileIsOpen(name)));
        Assert.False(Find<MMT.MobileMovieTexture>("VideoPlayer").IsPlaying);
    }

    [Fact]
    public void VideoPlaneTakesTheViewWidthAtSixteenToNineAndHoldsItsHeight()
    {
        Engine.LoadScene("TVS");
        bool raised = false;
        // The callback is set before the first frame so the scaler's end event is seen.
        Find<VideoPlaneScaler>("VideoPlane").setScaleEndEvent = () => raised = true;
        Obj("VideoPlane").transform.position = new Vector3(1, 5, 3);
        Play(null, "wait 0.1");

        Assert.True(raised);
        Vector3 scale = Obj("VideoPlane").transform.localScale;
        // Expected width 10 × 540 / 960 = 5.625; the height follows at 16:9, 5.625 × 9 / 16 ≈
        // 3.164.
        Assert.Equal(10f * 540 / 960, scale.x, 3);
        Assert.Equal(scale.x * 9 / 16, scale.y, 3);
        // x stays 1, y moves from 5 to 2.87 and z becomes 0.
        Assert.Equal(new Vector3(1, 2.87f, 0).ToString(), Obj("VideoPlane").transform.position.ToString());
    }
}
