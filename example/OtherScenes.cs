/*
 * Builds the TVS video player, the Movie scene, the FileHelper scene and a scene of small
 * components, each a builder that Register hands to the engine. Components are wired as their
 * inspectors would be, and buttons get UIEventListener handlers, so the click command reaches
 * controller methods by object name.
 */
using MMT;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The TV-show player: MobileVideoController with its movie, labels and buttons, and the video plane.</summary>
    static void TVSScene()
    {
        GameObject root = Obj("UI Root");
        GameObject player = Obj("VideoPlayer");
        MobileVideoController video = Add<MobileVideoController>(player);
        // One material is shared by the movie player's material list and the video plane's
        // renderer, so the texture the player sets on it while a clip is open shows on the plane.
        Material movieMat = new Material("MovieMaterial");
        Add<MobileMovieTexture>(player).m_movieMaterials = new[] { movieMat };
        // The missing-file label, the answer texture and the load progress start inactive; the
        // question texture starts active.
        video.MissFileLabel = Add<UILabel>(Obj("MissFileLabel", root, false));
        video.AnswerTexture = Add<UITexture>(Obj("AnswerTexture", root, false));
        video.QuestionTexture = Add<UITexture>(Obj("QuestionTexture", root));
        video.LoadProgress = Obj("LoadProgress", root, false);
        video.lb = Label("lb", root);
        Button("RightButton", root, go => video.OnRightClick());
        Button("ErrorButton", root, go => video.OnErrorClick());
        Button("CheckButton", root, go => video.CheckVideoFiles());
        Button("QuitButton", root, go => video.QuitTVS());

        Camera camera = Add<Camera>(Obj("VideoCamera"));
        camera.orthographic = true;
        camera.orthographicSize = 5;
        GameObject plane = Obj("VideoPlane");
        Add<MeshRenderer>(plane).sharedMaterial = movieMat;
        Add<VideoPlaneScaler>(plane).cam = camera;
    }

    /// <summary>MovieController with its movie, and the RightClick and WrongClick objects.</summary>
    static void MovieScene()
    {
        GameObject movie = Obj("Movie");
        Add<MobileMovieTexture>(movie);
        MovieController controller = Add<MovieController>(movie);
        // With a null parent these buttons sit at the scene root, and "click RightButton" finds
        // them by name.
        Button("RightButton", null, go => controller.OnRightClick());
        Button("ErrorButton", null, go => controller.OnErrorClick());
        Add<RightClick>(Obj("RightClick"));
        Add<WrongClick>(Obj("WrongClick"));
    }

    /// <summary>FileHelper with the folder and file name from the player options "dir" and "filename".</summary>
    static void FileHelperScene()
    {
        FileHelper helper = Add<FileHelper>(Obj("FileHelper"));
        // Both values come from "--dir" and "--filename" on the command line, falling back to the
        // given default when the option is absent.
        helper.dir = Engine.Setting("dir", "");
        helper.filename = Engine.Setting("filename", "");
    }

    /// <summary>The small components, each on its own object.</summary>
    static void ComponentsScene()
    {
        Add<MouthData>(Obj("MouthData"));
        Add<Test>(Obj("Test"));
        Add<UIController>(Obj("UIController")).questionLabel = Label("QuestionLabel", null);
        Add<UIController>(Obj("SecondUIController"));
        Add<LoadTextes>(Obj("LoadTextes"));
        Add<LoadTextes>(Obj("SecondLoadTextes"));
        Add<NewBehaviourScript>(Obj("NewBehaviourScript"));
        Add<ConfigLoader>(Obj("ConfigLoader"));
    }
}
