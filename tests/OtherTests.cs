/*
 * Covers the pieces outside the quiz: the movie buttons, the file check against the host's assets
 * folder, LogStream's per-type log files and a scene of small components. Scene tests go through
 * Play and read Engine.Output. The LogStream test writes its files in the working directory and
 * reads them back after LogClose.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class OtherTests : SceneTest
{
    [Fact]
    public void MovieButtonsPlayTheOpeningClipAndClickObjectsLog()
    {
        Play("Movie", "wait 0.1", "click RightButton");
        Assert.Equal("Movie: Round2/Start_Wormhole_A_level1_A1_Open.ogv", Engine.Output.Last());
        Play(null, "wait 3", "click ErrorButton");
        Assert.True(Find<MMT.MobileMovieTexture>("Movie").IsPlaying);
        // The opening clip is printed twice, so ErrorButton, pressed three seconds later, plays
        // that same clip again.
        Assert.Equal(2, Engine.Output.Count(l => l == "Movie: Round2/Start_Wormhole_A_level1_A1_Open.ogv"));

        Play(null, "click RightClick", "click WrongClick");
        Assert.True(Printed("Log: RightClick"));
        Assert.True(Printed("Log: Wrong click"));
    }

    [Fact]
    public void FileHelperChecksTheHostsAssetsFolder()
    {
        string assets = Directory.CreateDirectory(Path.Combine(dir, "assets", "Round2")).FullName;
        File.WriteAllText(Path.Combine(assets, "clip.ogv"), "");
        Engine.Settings["streamingAssetsPath"] = Path.Combine(dir, "assets");
        Engine.Settings["dir"] = "Round2";
        Engine.Settings["filename"] = "clip.ogv";
        Play("FileHelper", "gui Check1");
        Assert.Equal("Log: True", Engine.Output.Last());
        Play(null, "gui Check2");
        Assert.Equal("Log: False", Engine.Output.Last());

        Engine.Settings["dir"] = "Missing";
        Play("FileHelper", "gui Check1");
        Assert.Equal("Log: False", Engine.Output.Last());
    }

    /// <summary>
    /// Exposes the protected generateLogFileName so the test can see which file an unknown type is
    /// written to.
    /// </summary>
    class Log : LogStream
    {
        public string Name(LogType type) { return generateLogFileName(type); }
    }

    [Fact]
    public void LogStreamAppendsTimeStampedLinesToOneFilePerType()
    {
        File.WriteAllText("common.log", "old\r\n");
        var log = new Log();
        // Constructing the log creates each type's file: miss_file.log is empty, and common.log
        // still holds its earlier "old" line.
        Assert.Equal("", File.ReadAllText("miss_file.log"));
        Assert.Equal("old\r\n", File.ReadAllText("common.log"));
        log.WriteLog(LogStream.LogType.MISSFILE, "first");
        log.WriteLog(LogStream.LogType.MISSFILE, "second");
        log.WriteLog(LogStream.LogType.COMMON, "third");
        log.WriteLog(LogStream.LogType.CAN_NOT_OPEN, "fourth");
        // FileIsOpen gives 1 while the stream holds the file, 0 once LogClose has run, and -1 for
        // a file that does not exist.
        Assert.Equal(1, FileStatus.FileIsOpen("miss_file.log"));
        log.LogClose();

        string[] lines = File.ReadAllLines("miss_file.log");
        Assert.Equal(2, lines.Length);
        Assert.EndsWith("first", lines[0]);
        Assert.EndsWith("second", lines[1]);
        // Cutting the five letters of "first" leaves the time stamp, which must parse as a date.
        Assert.True(System.DateTime.TryParse(lines[0].Substring(0, lines[0].Length - 5), out _));
        // common.log ends with the old line followed by the new one, so writes append to the
        // existing file.
        Assert.EndsWith("old\r\n" + File.ReadAllLines("common.log")[1] + "\r\n", File.ReadAllText("common.log"));
        Assert.EndsWith("fourth", File.ReadAllText("cannot_open.log").TrimEnd());
        Assert.Equal("", File.ReadAllText("cmd_from_server.log"));
        Assert.Equal("common.log", log.Name((LogStream.LogType)42));
        Assert.Equal(-1, FileStatus.FileIsOpen("nothing.log"));
        Assert.Equal(0, FileStatus.FileIsOpen("miss_file.log"));
    }

    [Fact]
    public void SmallComponentsDoAsWritten()
    {
        Play("Components", "wait 0.1");
        Assert.Equal(10f, Time.timeScale);
        Assert.True(Printed("Log: 200"));
        Assert.True(Printed("Log: 111"));
        int frames = Engine.Output.Count(l => l == "Log: 200");
        Engine.Frame();
        // One more frame prints "Log: 200" once more, so that component logs on every frame.
        Assert.Equal(frames + 1, Engine.Output.Count(l => l == "Log: 200"));
        Assert.Same(Find<UIController>("UIController"), UIController.Instance);
        Assert.Same(Find<LoadTextes>("LoadTextes"), LoadTextes._instance);

        Object.Destroy(Obj("UIController"));
        Assert.Null(UIController.Instance);
    }
}
