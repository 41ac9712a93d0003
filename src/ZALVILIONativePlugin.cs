/*
 * Exposes the native ZALVILIONativePlugin library to C# through thin static wrappers. beginCapture
 * starts a recording to a file from a texture pointer and its size, addFrame calls the library's
 * Handle entry, replaceTexPtr swaps the texture pointer, and endCapture stops the recording. Each
 * wrapper returns the native int result unchanged, and texture pointers are passed as int.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class ZALVILIONativePlugin : MonoBehaviour
{
        [DllImport("ZALVILIONativePlugin")]
        private static extern int ZALVILIONativePlugin_ReplaceTexPtr(int texturePtr);

        [DllImport("ZALVILIONativePlugin")]
        private static extern int ZALVILIONativePlugin_StartRecorde(string filename, int texturePtr, int textureWidth, int textureHeight);

        [DllImport("ZALVILIONativePlugin")]
        private static extern int ZALVILIONativePlugin_StopRecorde();

        [DllImport("ZALVILIONativePlugin")]
        private static extern int ZALVILIONativePlugin_Handle();


        /// <summary>
        /// Has an empty body, so calling it sets nothing up.
        /// </summary>
        public static void initialize()
        {
        }

        public static int replaceTexPtr(int texturePtr)
        {

               return ZALVILIONativePlugin_ReplaceTexPtr(texturePtr);

        }

        public static int beginCapture(string filename, int texturePtr, int textureWidth, int textureHeight)
        {

               return ZALVILIONativePlugin_StartRecorde(filename, texturePtr, textureWidth, textureHeight);

        }

        public static int addFrame()
        {

               // Calls the native Handle entry; its int result is passed straight back.
               return ZALVILIONativePlugin_Handle();

        }

        public static int endCapture()
        {

                return ZALVILIONativePlugin_StopRecorde();

        }

}
