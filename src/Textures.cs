/*
 * Loads a numbered series of images from URLs into textures and tracks the progress. load sends
 * one request per index, each callback adds its texture and counts it, and the events announce
 * each texture and then the completion of all of them. load refuses to run while loading or while
 * textures are still held, so clear must free them first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Textures
{
    private List<Texture2D> textures = new List<Texture2D>();
    public Action loadDoneEvent;
    public Action loadDoneOneEvent;

    public int count
    {
        get
        {
            return textures.Count;
        }
    }
    public Texture2D this[int index]
    {
        get
        {
            return textures[index];
        }
    }
    public int willLoadCount
    {
        get;
        private set;
    }
    public int loadedCount
    {
        get;
        private set;
    }
    public bool isLoading
    {
        get;
        private set;
    }
    public bool isLoadDone
    {
        get
        {
            // With a count of 0, load leaves this true at once (0 == 0); any failed request keeps
            // it false.
            return !isLoading && loadedCount == willLoadCount;
        }
    }
    public void clear()
    {
        if (isLoading)
        {
            Debug.LogError("isLoading");
            return;
        }

        for (var i = 0; i < textures.Count; ++i)
        {
            // Textures created in code are Unity objects, so each one is destroyed explicitly
            // before the list is emptied.
            UnityEngine.Object.Destroy(textures[i]);
            textures[i] = null;
        }
        textures.Clear();
        willLoadCount = 0;
        loadedCount = 0;
    }

    public void load(string urlFormatString, int count, Action<string> errorCallback)
	{
        if (isLoading) {
            Debug.LogError("isLoading");
            return;
        }
        if (textures.Count > 0) {
            Debug.LogError("textures.Count > 0");
            return;
        }

        willLoadCount = count;
        loadedCount = 0;
        isLoading = count > 0;
        int finishedCount = 0;
        for (var i = 0; i < count; ++i) {
            // Indices in the URL start at 1, so 'img{0}.png' with a count of 3 requests img1.png
            // to img3.png.
            string url = String.Format(urlFormatString, i + 1);
            WWWLoader.load(url, (www) => {
                // Loading ends once every request has finished; failed items are reported but
                // are not counted in loadedCount, so isLoadDone stays false.
                if (++finishedCount == count) {
                    isLoading = false;
                }
                if (www.error != null) {
                    if (errorCallback != null)
					{
						errorCallback( www.error + ", url: " + url);
                    }
                } else {
                    var texture = new Texture2D(64, 64, TextureFormat.DXT1, false);
                    www.LoadImageIntoTexture(texture);
                    // Textures are appended as the callbacks run, so their list order follows
                    // callback order rather than the URL index.
                    textures.Add(texture);
                    ++loadedCount;
                    if (loadDoneOneEvent != null) {
                        loadDoneOneEvent();
                    }
                    if (loadedCount == willLoadCount) {
                        isLoading = false;
                        if (loadDoneEvent != null) {
                            loadDoneEvent();
                        }
                    }
                }
            });
        }
    }
}
