/*
 * Plays the VeryFunny quiz round through clicks, keys and waits, then checks labels, sprites,
 * active objects and the printed movie and log lines. Start opens the round and Answer clicks the
 * option whose label matches a text, so the tests can answer by content. Timing drives most
 * checks: the first question shows about 3 s after Start, an answer's clip follows within about 2
 * s, and the next question or a repeat of the same one comes a few seconds after that.
 * Engine.Settings select the face, sex, topic source and frame folder before the round starts.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class QuizTests : SceneTest
{
    /// <summary>
    /// The right option of each of the sixteen default questions, in the order they are asked; the
    /// first two answer the fruit and drink questions checked below.
    /// </summary>
    static readonly string[] answers =
    {
        "Apple", "Water", "Candy", "Juice", "Dog", "Bird", "Blue", "Four",
        "Shoes", "Book", "Seven", "Elephant", "Winter", "Moon", "Honey", "Toothbrush"
    };

    /// <summary>
    /// The default 3 s wait is long enough for the first question's options to take a click, which
    /// the tests that answer straight after Start rely on.
    /// </summary>
    void Start(string wait = "wait 3")
    {
        Play("VeryFunny", "wait 0.1", "click StartButton", wait);
    }

    /// <summary>Clicks the option button whose label reads the given text.</summary>
    static void Answer(string text)
    {
        string[] order = { "First", "Second", "Third", "Fourth" };
        // With labels Apple, Chair, Shoe and Cloud, Answer("Chair") matches on "Second" and clicks
        // SecondButton; First throws when no label reads the text, which fails the test.
        string button = order.First(o => Text(o + "Label") == text) + "Button";
        Commands.Click(button);
    }

    [Fact]
    public void StartingARoundPastesTheFaceOpensTheWormholeAndAsksTheFirstQuestion()
    {
        Frames(1);
        Engine.Settings["faceType"] = "1";
        Start("wait 0.6");

        Assert.True(Printed("Movie: Round2/START_WORMHOLE_A_LEVEL1_A1_OPEN.ogv"));
        Assert.True(Find<Animation>("BOY")["Wormhole_B"] != null && Find<Animation>("BOY").isPlaying);
        Assert.True(Find<AudioSource>("count321").isPlaying);
        Assert.True(Obj("Adult_Boy_Face").activeSelf);
        // faceType "1" selects the adult boy face, whose first texture is expected to be 4 pixels
        // wide.
        Assert.Equal(4, Find<RendererFrameAnimation>("Adult_Boy_Face").textures[0].width);
        Assert.Equal("x0", Text("ScoreLabel"));
        Assert.Equal(5, Enumerable.Range(1, 5).Count(i => Obj("Life" + i).activeSelf));
        Assert.All(Enumerable.Range(1, 16), i => Assert.Equal("progress_black", Find<UISprite>("Progress" + i).spriteName));

        // The idle clip and the first question come 2.5 s later, about 3.1 s after Start, with the
        // timer then between 30 and just under 35.
        Play(null, "wait 2.5");
        Assert.True(Printed("Movie: Round2/A_A1_IDLE.ogv"));
        Assert.Equal("Which one is a fruit?", Text("QuestionLabel"));
        Assert.Equal(new[] { "Apple", "Chair", "Shoe", "Cloud" },
            new[] { "FirstLabel", "SecondLabel", "ThirdLabel", "FourthLabel" }.Select(Text));
        Assert.InRange(float.Parse(Text("TimeLabel")), 30f, 34.99f);
    }

    [Fact]
    public void GirlPlayerGetsTheGirlFaceOfTheSelectedType()
    {
        Frames(1);
        Engine.Settings["faceType"] = "2";
        // sex "2" chooses the girl model, and faceType "2" her jewel face.
        Engine.Settings["sex"] = "2";
        Start("wait 0.5");

        Assert.True(Obj("Jewel_Girl_Face").activeSelf);
        Assert.False(Obj("Jewel_Boy_Face").activeSelf);
        Assert.True(Obj("GIRL").activeSelf);
        Assert.False(Obj("BOY").activeSelf);
    }

    [Fact]
    public void MissingFaceFrameShowsTheModelsOwnHead()
    {
        // framesPath names a folder that is never created, so no face frame can load.
        Engine.Settings["framesPath"] = dir + "/none";
        Start("wait 0.5");

        Assert.True(Printed("Warning: The face model is load fail!"));
        Assert.True(Obj("BoyHead").activeSelf);
        Assert.DoesNotContain(Engine.SceneObjects, o => o.name.EndsWith("_Face") && o.activeSelf);
    }

    [Fact]
    public void ConnectedQuizLoadsItsTopicsFromTheServer()
    {
        var server = new System.Net.HttpListener();
        // Port 0 lets the TcpListener take a free loopback port, which is released and handed to
        // the HttpListener so the test needs no fixed port.
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        // BeginGetContext is called once, so only one request is answered: the topic file's path
        // gets a question, its options split by '|', and the right one, while any other path gets
        // an empty body.
        server.BeginGetContext(result =>
        {
            var context = server.EndGetContext(result);
            byte[] body = System.Text.Encoding.UTF8.GetBytes(context.Request.Url.AbsolutePath == "/bteapp/server/Public/file.txt"
                ? "Served question?\nYes|No\nYes\n" : "");
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }, null);
        Engine.Settings["isConnectNet"] = "true";
        // The spaces around the address must not stop the request; WWW's GET to this server has to
        // finish within the 3 s wait.
        Engine.Settings["connectIp"] = " 127.0.0.1:" + port + " ";
        Start("wait 3");
        server.Stop();

        Assert.Equal("Served question?", Text("QuestionLabel"));
        Assert.Equal("No", Text("SecondLabel"));
        // With only two options served, the third button stays hidden.
        Assert.False(Obj("ThirdButton").activeSelf);
    }

    [Fact]
    public void MissingTopicFileWarnsAndAsksNoQuestion()
    {
        // The test directory holds no file.txt, so the topic file is missing.
        Engine.Settings["streamingAssetsPath"] = dir;
        Start();

        Assert.True(Printed("Warning: The subject model is load fail!"));
        Assert.True(string.IsNullOrEmpty(Text("QuestionLabel")));
        Assert.False(Obj("FirstButton").activeSelf);
    }

    [Fact]
    public void RightAnswerLightsProgressScoresAfterTheGemFlightAndAsksTheNextQuestion()
    {
        Start();
        Answer("Apple");

        // The progress dot lights at once, while the score waits for the gem flight: still x0 at
        // 2.1 s, x10 by 10.1 s.
        Assert.Equal("progress_light", Find<UISprite>("Progress1").spriteName);
        Assert.Equal("progress_black", Find<UISprite>("Progress2").spriteName);
        Play(null, "wait 2.1");
        Assert.True(Printed("Movie: Round2/A_A1_SUCCESSFUL_A2_OPEN.ogv"));
        Assert.True(Find<AudioSource>("correct").isPlaying);
        Assert.Contains(Engine.Output, l => l.StartsWith("Log: Exactitude_"));
        Assert.Equal("x0", Text("ScoreLabel"));

        Play(null, "wait 8");
        Assert.True(Find<ParticleSystem>("GemFlash").isPlaying);
        Assert.Equal("x10", Text("ScoreLabel"));
        Assert.Equal("Which one can you drink?", Text("QuestionLabel"));
    }

    [Fact]
    public void ASecondAnswerBeforeTheNextQuestionShowsChangesNothing()
    {
        Engine.Settings["streamingAssetsPath"] = dir;
        // Two topics, each with Yes listed first and right, so a second click on FirstButton would
        // count as another right answer if it were taken.
        File.WriteAllText(Path.Combine(dir, "file.txt"), "One?\nYes|No\nYes\nTwo?\nYes|No\nYes\n");
        Start();
        Answer("Yes");
        // The extra click comes before "Two?" shows; 4.2 s later only one progress dot is lit.
        Play(null, "click FirstButton", "wait 4.2");

        Assert.Equal("progress_light", Find<UISprite>("Progress1").spriteName);
        Assert.Equal("progress_black", Find<UISprite>("Progress2").spriteName);
        Assert.Equal("Two?", Text("QuestionLabel"));
    }

    [Fact]
    public void WrongAnswerCostsALifeMarksTheOptionAndAsksAgain()
    {
        Start();
        // Chair is the second option of the fruit question, so this answer is wrong.
        Answer("Chair");

        Assert.Equal(4, Enumerable.Range(1, 5).Count(i => Obj("Life" + i).activeSelf));
        Assert.Equal(Color.red, Find<UILabel>("SecondLabel").color);
        Play(null, "wait 2.1");
        Assert.True(Printed("Movie: Round2/A_A1_MISTAKE.ogv"));
        Assert.True(Find<AudioSource>("mistake").isPlaying);
        Assert.Contains(Engine.Output, l => l.StartsWith("Log: Mistake_"));

        Play(null, "wait 2");
        // The idle clip plays a second time when the same question is asked again.
        Assert.Equal(2, Engine.Output.Count(l => l == "Movie: Round2/A_A1_IDLE.ogv"));
        Assert.Equal("Which one is a fruit?", Text("QuestionLabel"));
    }

    [Fact]
    public void FifthWrongAnswerFailsAndShowsTheScoreScreenWithTheWholeModel()
    {
        Start();
        // Each wrong answer takes one of five lives, with 4.1 s between them for the mistake clip;
        // the fifth ends the round.
        for (int i = 0; i < 5; i++)
        {
            Answer("Chair");
            Play(null, "wait 4.1");
        }

        Assert.True(Printed("Movie: Round2/A_A1_FAIL.ogv"));
        Assert.Contains(Engine.Output, l => l.StartsWith("Log: Over_"));
        // Either the fail sound or the second fail clip satisfies the check.
        Assert.True(Find<AudioSource>("fail").isPlaying || Printed("Movie: Round2/A_A1_FAIL_M.ogv"));
        Play(null, "wait 4");
        Assert.True(Obj("ScoreSharedUI").activeSelf);
        // A score of 0 shows as one digit: Digit3 reads E0_C and Digit1 is hidden.
        Assert.Equal("E0_C", Find<UISprite>("Digit3").spriteName);
        Assert.False(Obj("Digit1").activeSelf);
        Assert.Equal(new Vector3(-220, 202, 0).ToString(), Obj("ScoreGrid").transform.localPosition.ToString());
        Assert.Equal(0.248f, Find<Camera>("Main Camera").rect.y);
    }

    [Fact]
    public void CountdownPlaysTheSpeedClipAtTenSecondsAndCountsZeroAsAWrongAnswer()
    {
        Start();
        // Within 26 s of Start the speed clip has played; ten seconds later the countdown has run
        // out and cost a life, like a wrong answer.
        Play(null, "wait 26");
        Assert.True(Printed("Movie: Round2/A_A1_SPEED.ogv"));
        Assert.True(Find<AudioSource>("speed").isPlaying);
        Assert.Contains(Engine.Output, l => l.StartsWith("Log: Speed_"));

        Play(null, "wait 10");
        Assert.Equal(4, Enumerable.Range(1, 5).Count(i => Obj("Life" + i).activeSelf));
        Assert.True(Printed("Movie: Round2/A_A1_MISTAKE.ogv"));
    }

    [Fact]
    public void SixteenRightAnswersCrossEveryLevelAndEndWithTheScoreScreen()
    {
        Start();
        foreach (string answer in answers)
        {
            Answer(answer);
            // Every fourth right answer crosses into the next level through its wormhole clip, up
            // to D4's finale.
            Play(null, "wait 4.2");
        }

        Assert.True(Printed("Movie: Round2/A_A4_SUCCESSFUL_WORMHOLE_B_LEVEL2_B1_OPEN.ogv"));
        Assert.True(Printed("Movie: Round2/B_B4_SUCCESSFUL_WORMHOLE_C_LEVEL3_C1_OPEN.ogv"));
        Assert.True(Printed("Movie: Round2/C_C4_SUCCESSFUL_WORMHOLE_D_LEVEL4_D1_OPEN.ogv"));
        Assert.True(Printed("Movie: Round2/D_D4_SUCCESSFUL.ogv"));
        Assert.False(Obj("ScoreSharedUI").activeSelf);

        Play(null, "wait 8");
        Assert.True(Obj("ScoreSharedUI").activeSelf);
        // Sixteen right answers at ten points each (x10 after one) give 160, shown as the digits
        // 1, 6 and 0.
        Assert.Equal(new[] { "E1_C", "E6_C", "E0_C" }, new[] { "Digit1", "Digit2", "Digit3" }.Select(d => Find<UISprite>(d).spriteName));
    }

    [Fact]
    public void CheckVideoFileFindsEveryClipThatARoundPlays()
    {
        Play("VeryFunny", "wait 0.1");
        var video = Find<TVSMobileVideoController>("GameController");
        Directory.CreateDirectory(Path.Combine(dir, "Round2"));
        // Each question's fail, idle, mistake and speed clips; A1's opening; the next-open clip, or
        // the wormhole after A4, B4 and C4; D4's finale and its idle.
        for (int q = 0; q < 16; q++)
            foreach (int state in new[] { 1, 2, 3, 4, 5, 6, q == 0 ? 0 : 4, q % 4 < 3 ? 7 : q < 15 ? 8 : 9, q == 15 ? 10 : 4 })
            {
                // q / 4 gives the level, so questions 0-3 are level 0 and 12-15 level 3.
                video.SetLevel(q / 4);
                video.SetQuestion(q);
                video.SetSpriteState(state);
                // Each picked path is written relative to dir, under the Round2 folder created
                // above, and an empty file there is enough for checkVideoFile.
                File.WriteAllText(Path.Combine(dir, video.PickUpVideoPath()), "");
            }
        Assert.True(video.checkVideoFile());
    }

    [Fact]
    public void SubjectModelKeepsEverySubjectAddedAfterARemoval()
    {
        var model = new SubjectModel();
        foreach (string question in new[] { "One?", "Two?", "Three?", "Four?" })
        {
            model.AddSubject(question, new[] { "Yes", "No" }, "Yes");
            // Index 0 is removed after the third addition, before "Four?" is added.
            if (question == "Three?") model.RemoveSubject(0);
        }
        Assert.Equal(3, model.Count);
        Assert.Equal("Three?", model.GetQuestion(2));
        Assert.Equal("Four?", model.GetQuestion(3));
    }

    [Fact]
    public void KeepOnAfterTheOpeningWormholeHasEndedLeavesTheModelStill()
    {
        Play("VeryFunny", "wait 0.1");
        // A 0.2 s wormhole delay lets the opening animation end within 1.85 s, before the idle
        // clip starts.
        Find<ModelController>("Model").startWormhole_delay_time = 0.2f;
        Play(null, "click StartButton", "wait 1.85");
        Assert.False(Find<Animation>("BOY").isPlaying);
        Assert.False(Printed("Movie: Round2/A_A1_IDLE.ogv"));

        // Resuming from the pause menu must not start that finished animation again.
        Play(null, "click OptionButton", "click KeepOnButton");
        Assert.False(Find<Animation>("BOY").isPlaying);
    }

    [Fact]
    public void PauseMenuHoldsTheRoundAndKeepOnResumesIt()
    {
        Start();
        Commands.Click("OptionButton");
        // The timer text taken at the pause stays the same through 3 s of waiting and moves again
        // within 1 s of KeepOn.
        string time = Text("TimeLabel");
        Play(null, "wait 3");

        Assert.True(Obj("MainUI").activeSelf);
        Assert.False(Obj("Model").activeSelf);
        Assert.True(AudioListener.pause);
        Assert.Equal(time, Text("TimeLabel"));

        Play(null, "click KeepOnButton", "wait 1");
        Assert.False(Obj("MainUI").activeSelf);
        Assert.True(Obj("Model").activeSelf);
        Assert.False(AudioListener.pause);
        Assert.NotEqual(time, Text("TimeLabel"));
    }

    [Fact]
    public void PauseMenuRestartsOrQuitsToTheBeginScreen()
    {
        Frames(1);
        Start();
        Answer("Chair");
        // Restart after a wrong answer brings back all five lives and the first question, and
        // leaves the face with a single texture.
        Play(null, "click OptionButton", "click RestartButton", "wait 3");
        Assert.True(Obj("GameUI").activeSelf);
        Assert.Equal(5, Enumerable.Range(1, 5).Count(i => Obj("Life" + i).activeSelf));
        Assert.Equal("Which one is a fruit?", Text("QuestionLabel"));
        Assert.Equal("MovieMaterial", Find<UITexture>("MovieTexture").material.name);
        Assert.Single(Find<RendererFrameAnimation>("BB_Boy_Face").textures);

        Play(null, "click OptionButton", "click MenuQuitButton");
        Assert.False(Obj("GameUI").activeSelf);
        Assert.True(Obj("BeginUI").activeSelf);
    }

    [Fact]
    public void ScoreScreenSharesTheScreenshotAndConfirmReturnsToTheBeginScreen()
    {
        Start();
        for (int i = 0; i < 5; i++)
        {
            Answer("Chair");
            Play(null, "wait 4.1");
        }
        // The host gets the path once this frame's screenshot is written, not the earlier file.
        File.WriteAllText(dir + "/captureShot.png", "earlier");
        Play(null, "wait 4");
        Commands.Click("ShareButton");
        // Share writes the screenshot first, so the host call is not yet printed in the click's
        // frame.
        Assert.False(Printed("shareImageToWeiXin"));
        Play(null, "wait 0.1");
        Assert.True(Printed("Host: shareImageToWeiXin(" + dir + "/captureShot.png)"));
        Assert.NotEqual("earlier", File.ReadAllText(dir + "/captureShot.png"));

        Play(null, "click ConfirmButton");
        Assert.True(Obj("BeginUI").activeSelf);
        Assert.False(Obj("ScoreSharedUI").activeSelf);
        // Confirm puts back the camera rect that the score screen had moved.
        Assert.Equal(0.752f, Find<Camera>("Main Camera").rect.height);
        Assert.Equal(0f, Find<Camera>("Main Camera").rect.y);
    }

    [Fact]
    public void BeginScreenQuitHandsOverToTheHost()
    {
        Play("VeryFunny", "wait 0.1", "click QuitButton");
        Assert.True(Printed("Host: quitUnityActivity()"));
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void ModelKeysPlayMotionsAndSwitchTheFigure()
    {
        Start();
        // Keys 1 to 5 each log a motion with the suffix 1, 2 or 3.
        Play(null, "key Alpha1", "key Alpha2", "key Alpha3", "key Alpha4", "key Alpha5");
        foreach (string motion in new[] { "Exactitude", "Mistake", "Over", "Speed", "Successful" })
            Assert.Contains(Engine.Output, l => System.Text.RegularExpressions.Regex.IsMatch(l, "^Log: " + motion + "_[123]$"));

        // B and C switch to the girl and start her Wormhole_L; G then switches back to the boy.
        Play(null, "key B", "key C");
        Assert.True(Obj("GIRL").activeSelf);
        Assert.False(Obj("BOY").activeSelf);
        Assert.True(Find<Animation>("GIRL")["Wormhole_L"].time > 0);
        Play(null, "key G");
        Assert.True(Obj("BOY").activeSelf);

        Play(null, "key C");
        Assert.True(Find<Animation>("BOY")["Wormhole_L"].time > 0 || Find<Animation>("BOY").isPlaying);
        // Alpha6 leads into one of the three idle motions within 2 s.
        Play(null, "key Alpha6", "wait 2");
        Assert.Contains(new[] { "Idle_1", "Idle_2", "Idle_3" }, n => Find<Animation>("BOY")[n].time > 0);
    }
}
