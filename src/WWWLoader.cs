using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Loads URLs in coroutines on one hidden loader object and hands each finished WWW to its callback.
/// </summary>
public class WWWLoader : MonoBehaviour
{
    private static WWWLoader m_instance;

    public static void load(string url, Action<WWW> callback)
    {
        if (m_instance == null)
        {
            m_instance = new GameObject("WWWLoader").AddComponent<WWWLoader>();
        }
        m_instance.StartCoroutine(m_instance.doLoad(url, callback));
    }

    IEnumerator doLoad(string url, Action<WWW> callback)
    {
        using (WWW www = new WWW(url))
        {
            yield return www;
            callback(www);
        }
    }
}
