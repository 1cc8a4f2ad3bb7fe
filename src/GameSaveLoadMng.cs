/*
 * Static helpers that store text and bytes under UserSaveData. Text is first written into a temp
 * subfolder and then moved over the save file. When loading typed data, a leftover temp file is
 * read first: it is parsed as JSON, decrypted first if asked, and moved to the save path. Parse
 * failures are logged and lead to the save file, or to null.
 */
using UnityEngine;
using LitJson;
using System.IO;
using System;

public class GameSaveLoadMng{

	public static string getSavePath(string fileName) {
		string finalPath = AppInfo.Get().GetPath("UserSaveData/" + fileName);
		MyDebug.Log("Sever Path : "+ finalPath);
		return finalPath;
	}	
	
	public static string getTempPath(string fileName) {
		string finalPath = AppInfo.Get().GetPath("UserSaveData/temp/" + fileName);
		MyDebug.Log("temp path = "+finalPath);
		return finalPath;
	}
	
	public static void saveStringToFile(string text, string fileName){
		//一定要先存到本地，再move过去
		string finalPath = getTempPath(fileName);
		string finalDir = Path.GetDirectoryName(finalPath);
		
		if (!Directory.Exists(finalDir)) {
			Directory.CreateDirectory(finalDir) ;
		}
		
		File.WriteAllText(finalPath, text);
		
		fileName = getSavePath(fileName);
		finalDir = Path.GetDirectoryName(fileName);
		if (!Directory.Exists(finalDir)) {
			Directory.CreateDirectory(finalDir);
		}
		
		// File.Move will not overwrite an existing file, so the old save is deleted first.
		if (File.Exists(fileName)) {
			File.Delete(fileName);
		}
		File.Move(finalPath, fileName);
		File.Delete(finalPath);
	}
	
	public static T loadStringFromFile<T>(string fileName, bool encrypt = false) where T:class{
		
		string tempPath = getTempPath(fileName);
		string savePath = getSavePath(fileName);
		if (File.Exists(tempPath)) { //临时目录, 开机的时候应该检测, 有这样的文件移动到存储目录中
			string text = File.ReadAllText(tempPath);
			T t = null;
			try {
				t = JsonMapper.ToObject<T>(encrypt ? GameEncrypt.decrypt(text) : text);
				// If a save file already exists, this Move throws, so the exception is logged, the
				// temp file is deleted, and the older save file is parsed instead.
				File.Move(tempPath, savePath);
				return t;
			} catch (Exception e) {
				Debug.Log(e.Message);
			} finally {
				// Runs whether parsing worked or not, so a temp file that cannot be parsed is
				// dropped.
				File.Delete(tempPath);
			}
		}
		
		if (File.Exists(savePath)) { //存储目录
			string text = File.ReadAllText(savePath);
			try {
				return JsonMapper.ToObject<T>(encrypt ? GameEncrypt.decrypt(text) : text);
			} catch (Exception e) {
				Debug.LogWarning(e.Message);
			} 
		}
		return null;
	}
	
	/// <summary>
	/// Reads only the save path as raw text and does not look at the temp folder.
	/// </summary>
	public static string loadStringFromFile(string fileName){
		fileName = getSavePath(fileName);
		if(File.Exists(fileName)){
			return File.ReadAllText(fileName);
		}else
			return null;
	}
	
	public static void saveBytesToFile(byte[] text, string fileName){
		fileName = getSavePath(fileName);
		Directory.CreateDirectory(Path.GetDirectoryName(fileName));
		File.WriteAllBytes(fileName,text);
	}
	
	public static byte[] loadBytesFromFile(string fileName){
		fileName = getSavePath(fileName);
		if(File.Exists(fileName)){
			return File.ReadAllBytes(fileName);
		}else
			return null;
	}
	
}
