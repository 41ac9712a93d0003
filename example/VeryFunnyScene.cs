/*
 * Builds the VeryFunny quiz scene: a UI Root whose controller holds four panels, a Music object
 * with one AudioSource per clip, and the boy and girl model with their motions and faces. It adds
 * a camera and a GameController object carrying the network, video and movie texture parts. Only
 * BeginUI starts active.
 */
using System.Linq;
using MMT;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Each motion becomes three clips, "_1" to "_3", so with the three Wormhole clips each model
    /// gets 21 clips.
    /// </summary>
    static readonly string[] motions = { "Exactitude", "Mistake", "Over", "Idle", "Speed", "Successful" };

    /// <summary>The quiz: UI roots, the game controller with its network, video and music parts, the model.</summary>
    static void VeryFunnyScene()
    {
        // Shared by GameUIController.movieMat and the movie player's material list, so the texture
        // the player sets while a clip is open reaches the game UI's material.
        Material movieMat = new Material("MovieMaterial");

        GameObject root = Obj("UI Root");
        VeryFunnyUIController ui = Add<VeryFunnyUIController>(root);

        ui.BeginUI = Obj("BeginUI", root);
        BeginUIController begin = Add<BeginUIController>(ui.BeginUI);
        Button("StartButton", ui.BeginUI, go => begin.OnStartClick());
        Button("QuitButton", ui.BeginUI, go => begin.OnQuitClick());

        ui.GameUI = Obj("GameUI", root, false);
        GameUIController game = Add<GameUIController>(ui.GameUI);
        UILabel[] labels = new UILabel[4];
        GameObject[] buttons = new GameObject[4];
        string[] order = { "First", "Second", "Third", "Fourth" };
        for (int i = 0; i < 4; i++)
        {
            // label is a fresh variable each iteration and is assigned only after its button
            // exists, because the label is the button's child. The handler reads it at click time,
            // so clicking SecondButton passes SecondLabel.
            UILabel label = null;
            buttons[i] = Button(order[i] + "Button", ui.GameUI, go => game.AnswerClick(label));
            // Once its text is set, "click" with that text finds this label and walks up to the
            // button's UIEventListener.
            label = labels[i] = Label(order[i] + "Label", buttons[i]);
        }
        game.firstButton = buttons[0]; game.secondButton = buttons[1]; game.thirdButton = buttons[2]; game.fourthButton = buttons[3];
        game.firstLabel = labels[0]; game.secondLabel = labels[1]; game.thirdLabel = labels[2]; game.fourthLabel = labels[3];
        game.questionLabel = Label("QuestionLabel", ui.GameUI);
        game.answerLabel = Label("AnswerLabel", ui.GameUI);
        game.scoreLabel = Label("ScoreLabel", ui.GameUI);
        game.timeLabel = Label("TimeLabel", ui.GameUI);
        // Cells Life1 to Life5 with sprite "life"; the schedule grid has Progress1 to Progress16.
        game.lifeGrid = Grid("LifeGrid", ui.GameUI, "Life", 5, "life");
        game.scheduleGrid = Grid("ScheduleGrid", ui.GameUI, "Progress", 16, "progress_black");
        game.movieTexture = Add<UITexture>(Obj("MovieTexture", ui.GameUI));
        game.movieMat = movieMat;
        Button("OptionButton", ui.GameUI, go => game.RiseOptionUI());
        GemEffect gem = Add<GemEffect>(ui.GameUI);
        gem.gemFlash = Add<ParticleSystem>(Obj("GemFlash", ui.GameUI));
        gem.gemTrailing = Add<ParticleSystem>(Obj("GemTrailing", ui.GameUI));
        gem.gemTrailing.transform.localPosition = new Vector3(-187, -357, 0);

        ui.MainUI = Obj("MainUI", root, false);
        MainUIController menu = Add<MainUIController>(ui.MainUI);
        Button("KeepOnButton", ui.MainUI, go => menu.OnKeepOnClick());
        Button("RestartButton", ui.MainUI, go => menu.OnRestartClick());
        Button("MenuQuitButton", ui.MainUI, go => menu.OnQuitClick());

        ui.ScoreSharedUI = Obj("ScoreSharedUI", root, false);
        ScoreUIController score = Add<ScoreUIController>(ui.ScoreSharedUI);
        // Three digit cells, Digit1 to Digit3.
        score.scoreGrid = Grid("ScoreGrid", ui.ScoreSharedUI, "Digit", 3, "E0_C");
        Button("ShareButton", ui.ScoreSharedUI, go => score.OnSharedClick());
        Button("ConfirmButton", ui.ScoreSharedUI, go => score.OnConfirmClick());

        GameObject music = Obj("Music");
        MusicController musicController = Add<MusicController>(music);
        // Sound makes 8000 samples per second, so the 60 s background clip has 480000 samples and
        // each 3 s effect has 24000.
        Source("background", 60, music).loop = true;
        foreach (string clip in new[] { "speed", "fail", "successful", "mistake", "correct", "count321" })
        {
            Source(clip, 3, music);
        }

        GameObject model = Obj("Model");
        ModelController modelController = Add<ModelController>(model);
        FaceController faces = Add<FaceController>(model);
        modelController.BOY = Obj("BOY", model);
        modelController.GIRL = Obj("GIRL", model);
        string[] clips = motions.SelectMany(m => new[] { m + "_1", m + "_2", m + "_3" })
            .Concat(new[] { "Wormhole_B", "Wormhole_M", "Wormhole_L" }).ToArray();
        // Both models share the clip list, 1.5 s each, with "Exactitude_1" as the default; only
        // Wormhole_M loops.
        modelController.BoyAnim = Anim(modelController.BOY, 1.5f, clips);
        modelController.GirlAnim = Anim(modelController.GIRL, 1.5f, clips);
        modelController.BoyAnim["Wormhole_M"].wrapMode = WrapMode.Loop;
        modelController.GirlAnim["Wormhole_M"].wrapMode = WrapMode.Loop;
        faces.faces = new RendererFrameAnimation[8];
        // Face names follow FaceType's names in value order: indices 0 to 3 go under BOY and 4 to
        // 7 under GIRL, and all start inactive.
        string[] types = System.Enum.GetNames(typeof(FaceType));
        for (int i = 0; i < 8; i++)
        {
            GameObject body = i < 4 ? modelController.BOY : modelController.GIRL;
            faces.faces[i] = Face<MeshRenderer>(types[i] + "_Face", body).gameObject.AddComponent<RendererFrameAnimation>();
        }
        // The head objects start inactive.
        faces.manSelfFaceComponents = new[] { Obj("BoyHead", modelController.BOY, false) };
        faces.womenSelfFaceComponents = new[] { Obj("GirlHead", modelController.GIRL, false) };

        GameObject cameras = Obj("CameraController");
        Add<CameraController>(cameras);
        // The viewport rect spans the full width and the bottom 0.752 of the screen height.
        Add<Camera>(Obj("Main Camera", cameras)).rect = new Rect(0, 0, 1, 0.752f);

        GameObject controller = Obj("GameController");
        Add<GameController>(controller);
        NetworkController network = Add<NetworkController>(controller);
        // The network is on only when the option is exactly "true"; "True" or an absent option
        // leaves it off. connectIp falls back to its default when "--connectIp" is not given.
        network.isConnectNet = Engine.Setting("isConnectNet", "false") == "true";
        network.connectIp = Engine.Setting("connectIp", "127.0.0.1");
        TVSMobileVideoController video = Add<TVSMobileVideoController>(controller);
        video.musicController = musicController;
        video.modelController = modelController;
        video.delayCount321_time = 0.5f;
        Add<MobileMovieTexture>(controller).m_movieMaterials = new[] { movieMat };
    }
}
