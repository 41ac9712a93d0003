/*
 * Acts as a template for a download coroutine. A subclass supplies the URL and turns the finished
 * WWW into an object, and the base class waits for the request and then calls exactly one of the
 * two callbacks.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 网路资源
/// </summary>
public abstract class NetworkResource {
    protected abstract String getResPath();
    protected abstract System.Object HandleRes(WWW www);	// 处理返回的资源

    /// <summary>
    /// 下载处理
    /// </summary>
    /// <param name="correctCallback">成功回调</param>
    /// <param name="errorCallback">失败回调</param>
    /// <returns>下载协成</returns>
    public IEnumerator LoadResourceImpl<T>(Action<T> correctCallback, Action errorCallback) {
        String url = getResPath();
        using (WWW www = new WWW(url)) {
            yield return www;
            // errorCallback is called with no null check, so callers must pass one. A null
            // correctCallback skips HandleRes entirely.
            if (www.error != null) {
                Debug.LogWarning(www.error);
                errorCallback();
            } else if (correctCallback != null) {
                // T must match what HandleRes returns, such as SubjectModel for NetworkText, or
                // the cast throws InvalidCastException.
                correctCallback((T)HandleRes(www));
            }
        }
    }
}
