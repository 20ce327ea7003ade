/*
 * Makes sure each configured asset bundle file exists in Application.persistentDataPath,
 * downloading missing ones from strAssetUrl plus the file name and writing the bytes to disk, then
 * loads a bundle from that folder on request by its EAssetBundleType. InitAsset must run first;
 * its downloads run as coroutines, so a file may not exist yet when InitAsset returns.
 */
using UnityEngine;
using System.Collections;
using MelsaNo;
using System.IO;

namespace EvvaRo
{
	[PrefabAttribute("Prefab/StaticAssetBundleMgr")]
	public class StaticAssetBundleMgr : SingletonMono<StaticAssetBundleMgr>, IUnDestroyable {

		public AssetBundleHelper[] items;
		private bool bInit = false;
		public bool bDeleteAllLocalAD = false;
		//资源下载地址
		public string strAssetUrl = "http://127.0.0.1:8765/";

		public void InitAsset()
		{
			// Runs once; with bDeleteAllLocalAD set, every existing file is deleted by
			// CheckIfAssetExist and therefore downloaded again.
			if (!bInit) {
				for (int i = 0; i < items.Length; i++) {
					bool bCheckFile = CheckIfAssetExist (items[i].filename, bDeleteAllLocalAD);
					if (!bCheckFile) {
						StartCoroutine (this.loadasset (strAssetUrl + items[i].filename, items[i].filename));
					} else {
						Debug.Log ("Checking local asset..." + items[i].assetBundleName);
					}
				}
				bInit = true;
			}
		}

		private IEnumerator loadasset(string url, string strFileName)
		{
			WWW w = new WWW(url);
			// Suspends the coroutine until the request finishes; on an error nothing is written,
			// so the file stays missing.
			yield return w;
			if (w.error != null) {
				Debug.LogWarning("Download asset from server error! Reason:" + w.error);
				yield return null;
			} else if (w.isDone) {
					byte[] assets = w.bytes;
					int length = assets.Length;
					CreateFile(Application.persistentDataPath, strFileName, assets, length);
			}
			w.Dispose();
		}

		private void CreateFile(string path, string name, byte[] info, int length)
		{
			Stream sw;
			FileInfo fileInfo = new FileInfo (path + "//" + name);
			Debug.Log ("CreateFile() filepth:" + path + "//" + name);
			if (!fileInfo.Exists) {
				sw = fileInfo.Create ();
			} else {
				fileInfo.Delete();
				sw = fileInfo.Create ();
			}
			try {
				// Writes the first length bytes of info; loadasset passes the full array length,
				// so the whole download is stored.
				sw.Write (info, 0, length);
			} finally {
				sw.Close ();
				sw.Dispose ();
			}
		}

		private bool CheckIfAssetExist(string strFileName, bool bDelete)
		{
            bool bRet = false;
			FileInfo fileInfo = new FileInfo(Application.persistentDataPath + "//" + strFileName);
			if (fileInfo.Exists) {
				if (bDelete) {
                    fileInfo.Delete();
                    Debug.LogWarning("Delete file! filename = " + fileInfo.Name);
					bRet = false;
                    return bRet;
                }
				bRet = true;
				return bRet;
			} else {
				return fileInfo.Exists;
			}
		}

		private string FindAssetNameByABType(EAssetBundleType type)
		{
			foreach (AssetBundleHelper assetRes in items) {
				if (assetRes.type == type) {
					return assetRes.filename;
				}
			}
			return null;
		}

        public AssetBundle GetAssetBundleByType(EAssetBundleType type)
        {
            // Uses the first item whose type matches; the bundle is read synchronously from disk,
            // and null is returned when it cannot be loaded.
            string strFilename = FindAssetNameByABType(type);
            string path = Application.persistentDataPath + "/" + strFilename;
            Debug.Log("GetAssetBundleByType() filepath:" + path);
            AssetBundle ab = AssetBundle.CreateFromFile(path);
			if (ab != null) {
				return ab;
			} else {
				Debug.LogWarning("Assetbundle read failed!");
				return null;
			}
        }
	}

	[System.Serializable]
	public class AssetBundleHelper
	{
		public EAssetBundleType type;
		public string assetBundleName;
        public string filename;
		public int iVerson;
	}
}
