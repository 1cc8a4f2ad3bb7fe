/*
 * Every frame, passes a fixed file id and minimum size to FileManager.UpdateData.
 */
using UnityEngine;

class DownloadGC : MonoBehaviour {
	void Update () {
		int fileId = 100001;
		int minSize = 1000;
		FileManager.Get().UpdateData(fileId, minSize);
	}
}
