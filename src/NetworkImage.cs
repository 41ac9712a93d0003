/*
 * Loads a local JPEG from the folder given by ZALVILIOUtility.getInputFramesPath(). With i fixed
 * at 1, the "D6" format always gives the name "img000001.jpg".
 */
using System;
using UnityEngine;

/// <summary>
/// 图片网络资源
/// </summary>
public class NetworkImage : NetworkResource {
    protected override String getResPath() {
        int i = 1;
        String path =ZALVILIOUtility.getInputFramesPath();
        return String.Format("file://{0}/img{1}.jpg", path, i.ToString("D6"));
    }

    protected override System.Object HandleRes(WWW www) {
        // LoadImageIntoTexture resizes the texture to the image's own size, so 64x64 is only the
        // starting size.
        Texture2D texture = new Texture2D(64, 64, TextureFormat.ETC_RGB4, false);
        www.LoadImageIntoTexture(texture);
        return texture;
    }
}
