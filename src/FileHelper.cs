/*
 * Checks whether a file name appears in an Android asset directory listing, which it fetches
 * through the current activity's AssetManager. The last listing is kept in a shared static cache.
 * OnGUI shows two debug buttons that run the check.
 */
using System.Collections.Generic;
using UnityEngine;

public class FileHelper: MonoBehaviour {

	public string dir;
	public string filename;
	
	private static List<string> _assetNames = new List<string>();

	public static bool IsExist(string dir, string filename, bool isCache)
	{
		// With isCache true the previous listing is reused whatever dir is passed, so a cached
		// call only reflects the directory of the last uncached call.
		if (!isCache) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
					using (AndroidJavaObject assetManager = jo.Call<AndroidJavaObject> ("getAssets")) {
						string[] fileDir = assetManager.Call<string[]>("list", dir);
		
						_assetNames.Clear();
						_assetNames.AddRange(fileDir);
					}
				}
			}
		} 
		return SearchFile(_assetNames, filename); 
	}

	private static bool SearchFile(List<string> fileDir, string filename)
	{
		// Exact, case-sensitive match against the entry names that list returned.
		return fileDir.Contains(filename);
	}
	
	void OnGUI()
	{
		if (GUI.Button(new Rect(0, 0, 400, 400), "Check1")) {
			Debug.Log(IsExist (dir,filename, false));
			
			
		}
		
		if (GUI.Button (new Rect (0, 500, 400, 400), "Check2")) {
			Debug.Log (IsExist (dir, "B_CAM_Round2_teamA_A_A1_Fail", false));
		}
	}
}
