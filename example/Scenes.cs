using UnityEngine;

/// <summary>
/// Registers every scene's builder: the objects, components and inspector values that the scene holds,
/// in code, with blank placeholder art.
/// </summary>
public static partial class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("_LoadLevel", LoadLevelScene);
        Engine.RegisterScene("VeryFunny", VeryFunnyScene);
        Engine.RegisterScene("Birthday_Boy", () => BirthdayScene(Sex.Boy));
        Engine.RegisterScene("Birthday_Girl", () => BirthdayScene(Sex.Girl));
        Engine.RegisterScene("Face", FaceScene);
        Engine.RegisterScene("Represent", RepresentScene);
        Engine.RegisterScene("TVS", TVSScene);
        Engine.RegisterScene("Movie", MovieScene);
        Engine.RegisterScene("FileHelper", FileHelperScene);
        Engine.RegisterScene("Components", ComponentsScene);
        Engine.RegisterScene("ZALVILIO_Birthday", ZALVILIOBirthdayScene);
        Engine.RegisterScene("ZALVILIO_Face", ZALVILIOFaceScene);
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    /// <summary>A button whose click calls what the NGUI button's On Click would.</summary>
    static GameObject Button(string name, GameObject parent, UIEventListener.VoidDelegate onClick, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        UIEventListener.Get(go).onClick = onClick;
        return go;
    }

    static UILabel Label(string name, GameObject parent)
    {
        return Add<UILabel>(Obj(name, parent));
    }

    /// <summary>A grid of cells with UISprites, named prefix1, prefix2, ….</summary>
    static UIGrid Grid(string name, GameObject parent, string cellPrefix, int cells, string spriteName)
    {
        GameObject go = Obj(name, parent);
        for (int i = 1; i <= cells; i++) Add<UISprite>(Obj(cellPrefix + i, go)).spriteName = spriteName;
        return Add<UIGrid>(go);
    }

    /// <summary>A silent clip of the given length.</summary>
    static AudioClip Sound(string name, float seconds)
    {
        return AudioClip.Create(name, (int)(seconds * 8000), 1, 8000, false, false);
    }

    static AudioSource Source(string clipName, float seconds, GameObject parent)
    {
        AudioSource source = Add<AudioSource>(Obj(clipName, parent));
        source.clip = Sound(clipName, seconds);
        return source;
    }

    /// <summary>An Animation holding clips of the given names and length; the first is the default.</summary>
    static Animation Anim(GameObject go, float length, params string[] clips)
    {
        Animation anim = go.GetComponent<Animation>() ?? Add<Animation>(go);
        anim.playAutomatically = false;
        foreach (string clip in clips)
        {
            anim.AddClip(new AnimationClip(clip, length), clip);
        }
        if (anim.clip == null) anim.clip = anim[clips[0]].clip;
        return anim;
    }

    /// <summary>A RendererFrameAnimation on a mesh with its own blank material.</summary>
    static T Face<T>(string name, GameObject parent, bool active = false) where T : Renderer
    {
        GameObject go = Obj(name, parent, active);
        T renderer = Add<T>(go);
        renderer.sharedMaterial = new Material(name);
        return renderer;
    }

    static void LoadLevelScene()
    {
        GameObject root = Obj("UI Root");
        GameObject progress = Obj("LoadProgressUI", root);
        Add<LoadUIController>(progress).progressSlider = Add<UISlider>(progress);
        Add<LoadSceneUIController>(root).LoadProgressUI = progress;
        Add<LoadLevel>(Obj("LoadLevel"));
        Add<Bridge>(Obj("Bridge"));
    }
}
