/*
 * Gives a globally reachable instance, set in the constructor through self, that starts coroutine
 * downloads and passes each result to the caller's callbacks. Text and image loading share static
 * loader objects. LoadTopicResource copies the inspector's connectIp and isConnectNet into the
 * text loader before each load, so a change to them takes effect on the next call.
 */
using UnityEngine;
using System;

public class NetworkController : MonoBehaviour {
    public static NetworkController self;
    public string connectIp;
    public bool isConnectNet;

    public NetworkController() {
        self = this;
    }

    private static NetworkText m_networkText = new NetworkText();
    private static NetworkImage m_networkImage = new NetworkImage();

    public void LoadTopicResource(Action<SubjectModel> correctCallback, Action errorCallback) {
        m_networkText.SetConnectNetActive(isConnectNet);
        m_networkText.SetConnectIp(connectIp);
        LoadResource<SubjectModel>(m_networkText, correctCallback, errorCallback);
    }

    public void LoadFaceResource(Action<Texture2D> correctCallback, Action errorCallback) {
        LoadResource<Texture2D>(m_networkImage, correctCallback, errorCallback);
    }

    private void LoadResource<T>(NetworkResource networkResource, Action<T> correctCallback, Action errorCallback) {
        // The coroutine runs on this MonoBehaviour. Deactivating or destroying its GameObject
        // stops any download that is still pending, and then neither callback fires.
        StartCoroutine(networkResource.LoadResourceImpl<T>(correctCallback, errorCallback));
    }
}
