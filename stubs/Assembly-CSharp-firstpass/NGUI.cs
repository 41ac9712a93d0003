// Stand-in for NGUI: widgets hold what they show, UIGrid lays its children out in a row, and
// UIEventListener forwards OnClick to its onClick delegate. Only the members that src/ and example/ call.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}

public class UISprite : MonoBehaviour
{
    public string spriteName;
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UITexture : MonoBehaviour
{
    public Material material;
    public Texture mainTexture;
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++) list.Add(transform.GetChild(i));
        return list;
    }

    public Transform GetChild(int index) { return transform.GetChild(index); }

    public void Reposition()
    {
        var list = GetChildList();
        for (int i = 0; i < list.Count; i++) list[i].localPosition = new Vector3(i * cellWidth, 0, 0);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    }

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }
}
