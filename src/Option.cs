/*
 * Keeps options as one JSON object text in SaveData, read from a file by Open and written back by
 * Save. Every string and number getter, and SetValue, deserializes the whole text again, so
 * SaveData carries the values between calls. Save writes only after a successful Open has kept the
 * file path.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System;
using System.Collections.Generic;
using MyMiniJSON;

public class Option
{
	public string SaveData;
	
	private Dictionary<string, object> _optionDictionary = new Dictionary<string, object>();
	private string _filePath = string.Empty;

	/// <summary>
	/// In the Windows editor the file sits in the working directory; elsewhere it goes under
	/// persistentDataPath, so "opt.json" becomes persistentDataPath + "/opt.json".
	/// </summary>
	private static string GetOptionFilePath(string fileName)
	{
		if(Application.platform == RuntimePlatform.WindowsEditor)
		{
			return Path.Combine(Directory.GetCurrentDirectory(), fileName);
		}
		else
		{
			string path = Application.persistentDataPath;
			return (path + "/" + fileName);
		}
	}

	public void FromBytes(byte[] Data)
	{
		FromString(Encoding.UTF8.GetString(Data));
	}
	
	public void FromString(string data)
	{
		if (data != null)
		{
			SaveData = data;
		}
		else
		{
			SaveData = null;
		}
	}
	
	/// <summary>
	/// Encoding.GetBytes throws on a null string, so this needs SaveData to be set.
	/// </summary>
	public byte[] ToBytes()
	{
		return Encoding.UTF8.GetBytes(ToString());
	}
	
	public override string ToString()
	{
		return SaveData;
	}
	
	public bool Open(string fileName, bool create)
	{
		try
		{
			this._filePath = GetOptionFilePath(fileName);
			
			// With create false a missing file throws, lands in the catch and returns false
			// without a warning.
			FileMode mode = create ? FileMode.OpenOrCreate : FileMode.Open;
			FileStream stream = new FileStream(this._filePath, mode, FileAccess.Read);
			StreamReader reader = new StreamReader(stream);
			SaveData = reader.ReadToEnd();
			reader.Close();
			stream.Close();
			
			if (string.IsNullOrEmpty(SaveData) == false)
			{
				if (Application.platform == RuntimePlatform.WindowsEditor)
				{
				}
			}
			else
			{
				// An empty file becomes null so getters return defaults and SetValue starts from
				// an empty object.
				SaveData = null;
			}
		}
		catch (Exception e)
		{
			// A file that did not open is not saved to.
			this._filePath = string.Empty;
			if (create == true)
			{
				Debug.LogWarning("Open option error : " + e.ToString());
			}
			return (false);
		}
		return (true);		
	}
	
	public string GetValueString(string key) 
	{
		if (SaveData == null)
		{
			return string.Empty;
		}
		
		object obj = null;

		// Data that is not a JSON object reads as empty.
		Dictionary<string, object> dic = Json.Deserialize(SaveData) as Dictionary<string, object> ?? new Dictionary<string, object>();
		
		// MiniJSON doesn't affect Dictionary key case to upper or lower.
		dic.TryGetValue(key, out obj);
			
		return (obj != null) ? obj.ToString() : string.Empty;
	}
	
	public int GetValueInt(string key) 
	{
		string valueString = GetValueString(key);
		
		if (string.IsNullOrEmpty(valueString))
		{
			return 0;
		}
		int temp = 0;
		// A missing, unparsable or out-of-range value gives 0: "9999999999" overflows int and
		// reads as 0 here, yet GetValueLong returns it.
		int.TryParse(valueString, out temp);
		
		return temp;
	}
	
	public float GetValueFloat(string key) 
	{
		string valueString = GetValueString(key);
		
		if (string.IsNullOrEmpty(valueString))
		{
			return 0f;
		}
		float temp = 0f;
		float.TryParse(valueString, out temp);
		
		return temp;
	}
	
	public long GetValueLong(string key) 
	{
		string valueString = GetValueString(key);
		
		if (string.IsNullOrEmpty(valueString))
		{
			return 0L;
		}
	
		long temp = 0L;
		long.TryParse(valueString, out temp);
		
		return temp;
	}
	
	public bool GetValue<T>(string key, ref T value) 
	{
        if (_optionDictionary == null)
		{
			return false;
		}	

		object obj = null;
		// A missing key still returns true and leaves value untouched.
		_optionDictionary.TryGetValue(key, out obj);
		
		if(obj != null)
		{
			value = (T)obj;
		}

		return true;
	}
	
	public void SetValue(string key, object value, bool directSave=false) 
	{
		Dictionary<string, object> dic;
		
		if (SaveData == null)
		{
			dic = new Dictionary<string, object>();
		}
		else
		{
			dic = Json.Deserialize(SaveData) as Dictionary<string, object> ?? new Dictionary<string, object>();
		}

		// Removing first lets Add replace an existing key instead of throwing on a duplicate.
		dic.Remove(key);
		dic.Add(key, value);
		
		SaveData = Json.Serialize(dic);
		
		if(directSave)
		{
			Save();
		}
	}
	
	public void Save()
	{
		// Save does nothing until an Open has succeeded and kept _filePath; Truncate needs the
		// file to already exist, which that Open ensures.
		if(SaveData != null && !string.IsNullOrEmpty(_filePath))
		{
			// Truncate drops the old content so a shorter text leaves no stale tail; unlike Open,
			// failures here are not caught.
			FileStream fs = new FileStream(_filePath, FileMode.Truncate, FileAccess.Write);
			StreamWriter sw = new StreamWriter(fs);
			
			sw.Write(SaveData);
			sw.Close();
			fs.Close();
		}		
	}
}
