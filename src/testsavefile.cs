/*
 * Tests saving and loading files under Application.persistentDataPath. Start recreates a text file
 * with two lines, downloads an asset bundle and saves its bytes, then reads the text file back for
 * OnGUI to list. Two buttons load the saved bundle, either through a file URL or directly from the
 * file, and instantiate its main asset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class testsavefile : MonoBehaviour
{
	public const string strModelName_normal = "Capsule.assetbundle"; 
	//模型下载地址
	public string strAssetUrl = "http://127.0.0.1:8765/";

	private ArrayList infoall = null;
	public GUISkin skin;
	// Use this for initialization
	void Start ()
	{
		print ("当前文件路径:" + Application.persistentDataPath);

		// Deleting first means the first CreateFile call creates a new file and the second
		// appends, so the file ends up with exactly these two lines.
		DeleteFile(Application.persistentDataPath, "FileName.txt");
		CreateFile(Application.persistentDataPath, "FileName.txt", "zhangsan");
		CreateFile(Application.persistentDataPath, "FileName.txt", "张三");

		//先模拟服务器下发的模型数据
		StartCoroutine(loadasset(strAssetUrl + strModelName_normal));

		// The file is read right away, while the download coroutine is still pending; infoall is
		// null if the file can't be opened.
		infoall = LoadFile(Application.persistentDataPath, "FileName.txt");
	}

	private IEnumerator loadasset(string url)
	{
		WWW w = new WWW(url);
		yield return w;
		// The bytes are saved only when the download reports no error, and the request is disposed
		// either way.
		if(w.isDone && w.error == null)
		{
			byte[] model = w.bytes;
			int length = model.Length;
			CreateModelFile(Application.persistentDataPath, strModelName_normal, model, length);
		}
		w.Dispose();
	}

	private void CreateModelFile(string path, string name, byte[] info, int length)
	{
		//文件流信息
		Stream sw;
		FileInfo fileInfo = new FileInfo(path + "//" + name);

		Debug.Log("CreateModelFile() filepth:" + path + "//" + name);
		// Deleting and recreating the file means a shorter new file never keeps bytes left over
		// from an older one.
		if(!fileInfo.Exists)
		{
			//如果此文件不存在则创建
			sw = fileInfo.Create();
		}
		else
		{
			//如果此文件存在则删除后重新创建
			fileInfo.Delete();
			sw = fileInfo.Create();
		}

		// finally closes the stream even if Write throws.
		try
		{
			sw.Write(info, 0, length);
		}
		finally
		{
			//关闭流
			sw.Close();
			//销毁流
			sw.Dispose();
		}
	}

	private void CreateFile(string path, string name, string info)
	{
		//文件流信息
		StreamWriter sw;
		FileInfo fileInfo = new FileInfo(path + "//" + name);

		// CreateText starts a new file and AppendText adds to an existing one. WriteLine ends each
		// entry with a newline, so LoadFile reads one entry per line.
		if(!fileInfo.Exists)
		{
			//如果此文件不存在则创建
			sw = fileInfo.CreateText();
		}
		else
		{
			//如果此文件存在则打开
			sw = fileInfo.AppendText();
		}

		//以行的形式写入信息
		sw.WriteLine(info);
		//关闭流
		sw.Close();
		//销毁流
		sw.Dispose();
	}

	private ArrayList LoadFile(string path, string name)
	{
		//使用流的形式读取
		StreamReader sr = null;
		try
		{
			sr = File.OpenText(path + "//" + name);
		}
		catch(System.Exception)
		{
			//路径与名称未找到文件则直接返回空
			return null;
		}

		string line;
		ArrayList arrlist = new ArrayList();
		// ReadLine returns null at end of file, so an empty file gives an empty list rather than
		// null.
		while((line = sr.ReadLine()) != null)
		{
			//一行一行的读取
			//将每一行的内容存入数组链表容器中
			arrlist.Add(line);
		}

		//关闭流
		sr.Close();
		//销毁流
		sr.Dispose();
		//将数组链表容器返回
		return arrlist;
	}

	/// <summary>
	/// 加载沙盒中的模型（用WWW）
	/// </summary>
	/// <returns>The model from local.</returns>
	/// <param name="path">Path.</param>
	/// <param name="name">Name.</param>
	private IEnumerator LoadModelFromLocal(string path, string name)
	{
		string loadpath = "file://" + path + "/" + name;

		Debug.Log("LoadModelFromLocal() filepath:" + loadpath);

		WWW w = new WWW(loadpath);
		yield return w;

		if(w.isDone)
		{
			AssetBundle ab = w.assetBundle;
			Instantiate(ab.mainAsset);
			// Unload(false) frees the bundle but keeps the instantiated object and the assets it
			// loaded.
			ab.Unload(false);
		}
	}

	/// <summary>
	/// 加载沙盒中的模型2（用AssetBundle.CreateFromFile:当使用该方法加载损坏的AssetBundle文件时， 该方法仍然返回一个非null。）
	/// </summary>
	/// <returns>The creat from file.</returns>
	/// <param name="path">Path.</param>
	/// <param name="name">Name.</param>
	private IEnumerator myCreateFromFile(string path, string name)
	{
		// The bundle loads synchronously from persistentDataPath, and the path argument is only
		// used in the log line. The single yield at the end is only there so the method can run as
		// a coroutine.
		AssetBundle ad = AssetBundle.CreateFromFile(Application.persistentDataPath + "/" + name);

		Debug.Log("myCreateFromFile() filepath:" + path + "/" + name);

		if(ad != null)
		{
			Instantiate(ad.mainAsset);

			ad.Unload(false);
		}
		else
		{
			Debug.LogWarning("Assetbundle read failed!");
		}
		yield return null;
	}

	private void DeleteFile(string path, string name)
	{
		//直接删除其中的文件
		File.Delete(path + "//" + name);
	}

	void OnGUI()
	{
		// Labels and buttons are rebuilt on every OnGUI call, and each button click starts a new
		// load coroutine.
		GUI.skin = skin;

		foreach(string info in infoall)
		{
			GUILayout.Label(info);
		}

		if(GUILayout.Button("加载模型myCreateFromFile"))
		{
			StartCoroutine(myCreateFromFile(Application.persistentDataPath, strModelName_normal));
		}

		if(GUILayout.Button("加载模型LoadModelFromLocal"))
		{
			StartCoroutine(LoadModelFromLocal(Application.persistentDataPath, strModelName_normal));
		}
	}
}
