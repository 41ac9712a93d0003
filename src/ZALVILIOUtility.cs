/*
 * Bridges the scene to the host Android activity through Unity's Java interop. The static
 * constructor fetches UnityPlayer.currentActivity once, and every method calls a Java method by
 * name on that object. Getters read the input frame path and count, scene name, face type, play
 * mode and player sex. Setters report progress, output paths, errors and events. Enums cross as
 * ints in both directions, so their numeric values must match on the Java side.
 */
using UnityEngine;

public static class ZALVILIOUtility {

        static ZALVILIOUtility ()
        {
                // The field starts null, so the activity lookup below runs when the class is first
                // used.
                if (unityPlayer != null)
                        return;

                using (AndroidJavaClass unityPlayerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
                        unityPlayer = unityPlayerClass.GetStatic<AndroidJavaObject> ("currentActivity");
                }
        }
		  
        /// <summary>
        /// Sent as their declaration position, LoadLevelStart as 0 through RenderingDone as 5, so
        /// reordering changes what the host receives.
        /// </summary>
        public enum UnityEvent {
                LoadLevelStart, LoadLevelDone, InitializeStart, InitializeDone, RenderingStart, RenderingDone
        }

        /// <summary>
        /// VideoFailed is sent as 0.
        /// </summary>
        public enum ErrorState {
		VideoFailed
        }

        public static string getInputFramesPath ()
        {
                return unityPlayer.Call<string> ("getInputFramesPath");
        }

        public static int getInputFramesCount ()
        {
                return unityPlayer.Call<int> ("getInputFramesCount");
        }

        public static string getSelectedSceneName ()
        {
                return unityPlayer.Call<string> ("getSelectedSceneName");
        }

        public static void setOutputFramesPath (string framesPath)
        {
                unityPlayer.Call ("setOutputFramesPath", framesPath);
        }

        public static void setOutputVideoPath (string path)
        {
                unityPlayer.Call ("setOutputVideoPath", path);
        }

        public static void setOutputAudioPath (string path)
        {
                unityPlayer.Call ("setOutputAudioPath", path);
        }

        public static void setLoadLevelProgress (float progress)
        {
                unityPlayer.Call ("setLoadLevelProgress", progress);
        }

        public static void setInitializeProgress (float progress)
        {
                unityPlayer.Call ("setInitializeProgress", progress);
        }

        public static void setRenderingProgress (float progress)
        {
                unityPlayer.Call ("setRenderingProgress", progress);
        }

        public static void setErrorState (ErrorState state)
        {
                unityPlayer.Call ("setErrorState", (int)state);
        }

        public static void quitUnity ()
        {
                unityPlayer.Call ("quitUnity");
        }

        public static void onUnityEvent (UnityEvent unityEvent)
        {
                unityPlayer.Call ("onUnityEvent", (int)unityEvent);
        }

	public static string  getVideoPath()
	{
		// CallStatic calls a static method of the activity's class, unlike the instance calls
		// above.
		return  unityPlayer.CallStatic<string> ("getVideoPath");
	}

	public static  string  getAudioPath()
	{
		return    unityPlayer.CallStatic<string> ("getAudioPath");
	}

	public static  void  loadLibrary (string  name)
	{
		 unityPlayer.CallStatic  ("loadLibrary", name);
	}

	public static  FaceType  getSelectedFaceType()
	{
		// The host's int is cast straight to FaceType with no range check.
		return   (FaceType) unityPlayer.Call<int> ("getSelectedFaceType");
	}

	public static  WELTARIX.PlayMode    getPlayMode()
	{
		// The int is cast to PlayMode; Control2 treats any value other than Preview as record.
		return  (WELTARIX.PlayMode) unityPlayer.Call<int> ("getPlayMode");
	}

	public static void ShareImage(string url)
	{
		unityPlayer.Call("shareImageToWeiXin", url);
	}
	
	public static void quitUnityActivity(){
		unityPlayer.Call("quitUnityActivity");
	}
	
	public static Sex GetPlayerSex()
	{
		return (Sex)unityPlayer.Call<int> ("getPlayerSex");
	}

	/// <summary>
	/// The current Android activity; every call in this class goes through it.
	/// </summary>
	private static AndroidJavaObject  unityPlayer;
}
