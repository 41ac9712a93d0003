/*
 * Fetches the quiz text file either from a server at the configured IP or from StreamingAssets. It
 * then parses the file into a SubjectModel, one question for every three lines.
 */
using System;
using UnityEngine;

/// <summary>
/// 文本网络资源
/// </summary>
public class NetworkText : NetworkResource {

    private string connectIp;
    private bool isConnectNet;


    public void SetConnectIp(string ip) {
        connectIp = ip;
    }

    public void SetConnectNetActive(bool isActive) {
		isConnectNet=isActive;
    }

    protected override String getResPath() {
		if (isConnectNet) {
			// connectIp must be set before a networked load, because Trim is called on it. Trim
			// only strips the whitespace around the address.
			return "http://" + connectIp.Trim() + "/bteapp/server/Public/file.txt";
		} else {
			// On Android the folder is already a jar:file:// URL; elsewhere it is a plain path.
			string path = string.Format("{0}/{1}", Application.streamingAssetsPath, "file.txt");
			return path.Contains("://") ? path : "file://" + path;
		}
    }

    protected override System.Object HandleRes(WWW www) {
        Debug.Log(www.text);
        SubjectModel topicModel = ParseFile(www.text);
        return topicModel;
    }

    private SubjectModel ParseFile(String str) {
        SubjectModel topicModel = new SubjectModel();
        // In a file with CRLF line endings, each piece keeps a trailing '\r', which carries into
        // the questions, options and answers.
        String[] topics = str.Split('\n');
        for (int i = 0; i + 2 < topics.Length; i += 3) {
            String question = topics[i];
            String[] options = topics[i+1].Split('|');
            String answer = topics[i+2];
            topicModel.AddSubject(question, options, answer);
        }

        return topicModel;
    }
}
