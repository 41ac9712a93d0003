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
        Engine.RegisterScene("Birthday_Boy", () => { });
        Engine.RegisterScene("Birthday_Girl", () => { });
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
