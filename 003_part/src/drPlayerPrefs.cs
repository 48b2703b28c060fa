using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class drPlayerPrefs
{
	// Public Enums...
	public enum ePlayerPrefsStatus
	{
		None,
		Loading,
		Saving,
		Done
	}

	// Public Properties...
	public drPlayerPrefs.ePlayerPrefsStatus Status
	{
		get
		{
			return status;
		}
	}

	// Private Members...
	private Hashtable values = new Hashtable();
	
	private static drPlayerPrefs instance;
	private drPlayerPrefs.ePlayerPrefsStatus status;
	
	// Public Methods...
	public static void Init()
	{
		// Init runs once, and later calls do nothing.
		if(instance != null) return;
		
		// Default player preferences
		instance = new drPlayerPrefs();
		
		// Attempt to load from the server
		drPlayerPrefs.Load();
	}

	public static drPlayerPrefs Instance
	{
		get
		{
			return instance;
		}
	}

	// Load Player Preferences
	public static void Load()
	{
		// A new request starts only when idle (None or Done), and Init must have run first.
		if(instance.status != ePlayerPrefsStatus.None  && instance.status != ePlayerPrefsStatus.Done)
		{
			fenneLix.Log("WARNING drPlayerPrefs.Load() cannot load while " + instance.status.ToString());
			return;
		}
		
		// Load returns at once, with Status already Loading. Callers poll Status until it is Done.
		// The request runs as a coroutine, since web requests work on the main thread only.
		fenneLix.Instance.StartCoroutine(instance.DoLoadPlayerPrefs());
		
	}

	// Save Player Preferences
	public static void Save()
	{
		if(instance.status != ePlayerPrefsStatus.None  && instance.status != ePlayerPrefsStatus.Done)
		{
			fenneLix.Log("WARNING drPlayerPrefs.Save() cannot save while " + instance.status.ToString());
			return;
		}
		
		fenneLix.Instance.StartCoroutine(instance.DoSavePlayerPrefs());
	}

	// Load Player Preference Values...
	private IEnumerator DoLoadPlayerPrefs()
	{
		status = ePlayerPrefsStatus.Loading;
		
		string data = fenneLix.Instance.developerKey + fenneLix.Instance.gameVersionId;

		string sig = drUtil.Sha1(data);
		fenneLix.Log("drPlayerPrefs.DoLoadPlayerPrefs() sig = " + sig);

		WWWForm form = new WWWForm();
		form.AddField("_versionId", fenneLix.Instance.gameVersionId);
		form.AddField("_sig", sig);

		WWW url = new WWW(fenneLix.Instance.ApiUrl + "datastore/get", form);

		// Checks once a frame, with no timeout.
		while (!url.isDone)
		{
			yield return null;
		}

		// On a request error the in-memory values are kept as they were.
		if (url.error != null)
		{
			fenneLix.Log("ERROR drPlayerPrefs.DoLoadPlayerPrefs() url.error = " + url.error);
		}
		else
		{
			fenneLix.Log("drPlayerPrefs.DoLoadPlayerPrefs() url.data = " + url.data);
			
			if(!String.IsNullOrEmpty(url.data))
			{
				try 
				{
					// A result that is not a Hashtable throws here and is caught, leaving values
					// unchanged.
					values = (Hashtable) drJSON.JsonDecode(url.data);

				} 
				catch (Exception ) 
				{
					fenneLix.Log("EXCEPTION drPlayerPrefs.DoLoadPlayerPrefs() could not decode JSON!");
				}
				
			}
			else
			{
				fenneLix.Log("ERROR drPlayerPrefs.DoLoadPlayerPrefs() got null data!");
			}
			
			// A null decode result is replaced, so values is never null after a load.
			if(values == null)
			{
				fenneLix.Log("ERROR drPlayerPrefs.DoLoadPlayerPrefs() could not decode JSON!");
				values = new Hashtable();
			}
		}
		
		// Done is set on every path, so later Load or Save calls are accepted.
		status = ePlayerPrefsStatus.Done;
	}

	// Save player preferences...
	private IEnumerator DoSavePlayerPrefs()
	{
		// An empty store sends no request, so it never overwrites server data, and status is left
		// unchanged.
		if(values.Count == 0)
		{
			fenneLix.Log("WARNING drPlayerPrefs.DoSavePlayerPrefs() values.Count = " + values.Count);
			yield break;
		}
		
		status = ePlayerPrefsStatus.Saving;
		
		// The loop walks a shallow copy, so setters called during the save do not change the table
		// being enumerated.
		Hashtable safe_values = (Hashtable)values.Clone();
		
		fenneLix.Log("drPlayerPrefs.DoSavePlayerPrefs() safe_values.Count = " + safe_values.Count);
		
		// Stringify the whole thing
		Hashtable json_values = new Hashtable();

		string json = "";

		IDictionaryEnumerator e = safe_values.GetEnumerator();
		
		while( e.MoveNext() )
		{
			fenneLix.Log("drPlayerPrefs.DoSavePlayerPrefs() encoding key " + e.Key + " value " + e.Value + " type " + e.Value.GetType() );
			
			try
			{
				// Every value is stored as it is and encoded once, with the whole table below.
				json_values[e.Key] = e.Value;
				
				fenneLix.Log("drPlayerPrefs.DoSavePlayerPrefs() json_values[" + e.Key + "] = " + json_values[e.Key] );
			}
			catch (Exception _ex)
			{
				fenneLix.Log("EXCEPTION drPlayerPrefs.DoSavePlayerPrefs() could not encode JSON = " + _ex.ToString());
				// Status is reset to Done so a failed save does not block later Load or Save
				// calls.
				status = ePlayerPrefsStatus.Done;
				yield break;
			}
		}
		
		try
		{
			json = drJSON.JsonEncode(json_values);
		}
		catch (Exception ) 
		{
			fenneLix.Log("EXCEPTION drPlayerPrefs.DoSavePlayerPrefs() could not encode JSON!");
			status = ePlayerPrefsStatus.Done;
			yield break;
		}

		if(string.IsNullOrEmpty(json))
		{
			fenneLix.Log("ERROR drPlayerPrefs.DoSavePlayerPrefs() could not encode JSON!");
			status = ePlayerPrefsStatus.Done;
			yield break;
		}
		
		fenneLix.Log("drPlayerPrefs.DoSavePlayerPrefs() json = " + json);

		// The signature covers the exact json posted, so json must not change after this line.
		string data = fenneLix.Instance.developerKey + fenneLix.Instance.gameVersionId + json;

		string sig = drUtil.Sha1(data);
		fenneLix.Log("drPlayerPrefs.DoSavePlayerPrefs() sig = " + sig);

		WWWForm form = new WWWForm();
		form.AddField("_versionId", fenneLix.Instance.gameVersionId);
		form.AddField("_sig", sig);
		form.AddField("data", json);

		WWW url = new WWW(fenneLix.Instance.ApiUrl + "datastore/save", form);

		while (!url.isDone)
		{
			yield return null;
		}

		if (url.error != null)
		{
			fenneLix.Log("ERROR drPlayerPrefs.DoSavePlayerPrefs() url.error = " + url.error);
		}
		else
		{
			fenneLix.Log("Player Profile Saved!", drEventLog.eLogLevel.Low);
		}
		
		status = ePlayerPrefsStatus.Done;
	}

	// Set an int...
	public static void SetInt(string key, int value)
	{
		instance.values[key] = value;
	}

	// Get an int...
	public static int GetInt(string key, int defaultValue)
	{
		// A missing key stores its default, so the default is saved with the rest.
		if(!HasKey(key)) 
		{
			instance.values[key] = defaultValue;
			return defaultValue;
		}

		// A value of another type, such as a decoded JSON number, is converted once and stored
		// back. For example, 3.7 becomes 4.
		if(instance.values[key].GetType() != typeof(int))
		{
			instance.values[key] = Convert.ToInt32(instance.values[key]);
		}

		return (int)(instance.values[key]);
	}

	// Get an int...
	public static int GetInt(string key)
	{
		return GetInt(key, 0);
	}
	
	// Set a float...
	public static void SetFloat(string key, float value)
	{
		instance.values[key] = value;
	}
	
	// Get a float...
	public static float GetFloat(string key)
	{
		return GetFloat(key, 0.0f);
	}

	// Get a float...
	public static float GetFloat(string key, float defaultValue)
	{
		if(!HasKey(key))
		{
			instance.values[key] = defaultValue;
			return defaultValue;
		}

		if(instance.values[key].GetType() != typeof(float))
		{
			instance.values[key] = Convert.ToSingle(instance.values[key]);
		}

		return (float) instance.values[key];
	}

	// Set a string...
	public static void SetString(string key, string value)
	{
		instance.values[key] = value;
	}
	
	// Get a string...
	public static string GetString(string key)
	{
		return GetString(key, "");
	}
	
	// Get a string...
	public static string GetString(string key, string defaultValue)
	{
		if(!HasKey(key))
		{
			instance.values[key] = defaultValue;
			return defaultValue;
		}

		// There is no conversion here, so a non-string value under this key throws.
		return (string) instance.values[key];
	}

	// Set a bool
	public static void SetBool(string key, bool value)
	{
		instance.values[key] = value;
	}

	// Get a bool
	public static bool GetBool(string key)
	{
		return GetBool(key, false);
	}
	
	// Get a bool
	public static bool GetBool(string key, bool defaultValue)
	{
		if(!HasKey(key))
		{
			instance.values[key] = defaultValue;
			return defaultValue;
		}

		if(instance.values[key].GetType() != typeof(bool))
		{
			// Nonzero numbers become true, and the strings "true" or "True" parse as true.
			instance.values[key] = Convert.ToBoolean(instance.values[key]);
		}

		return (bool) instance.values[key];
	}
	
	// Set an int array...
	public static bool SetIntArray(string key, int[] intArray)
	{
		// This copies the array, so later changes to the caller's array are not stored.
		instance.values[key] = new ArrayList(intArray);
		return true;
	}
	
	// Get an int array...
	public static int[] GetIntArray(string key)
	{
		// A missing key yields 10 zeros.
		return GetIntArray(key, 0, 10);
	}
	
	// Get an int array...
	public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
	{
		if(!HasKey(key))
		{
			ArrayList newList = new ArrayList(defaultSize);
			for(int i = 0; i < defaultSize; i++)
			{
				newList.Add(defaultValue);
			}
			instance.values[key] = newList;
		}
		
		// Elements of another type, such as decoded JSON numbers, are converted once and stored back.
		ArrayList list = (ArrayList)instance.values[key];
		for(int i = 0; i < list.Count; i++)
		{
			if(list[i].GetType() != typeof(int)) list[i] = Convert.ToInt32(list[i]);
		}
		return (int[]) list.ToArray(typeof(int));
	}
	
	// Set a float array
	public static bool SetFloatArray(string key, float[] floatArray)
	{
		instance.values[key] = new ArrayList(floatArray);
		return true;
	}
	
	// Get a float array
	public static float[] GetFloatArray(string key)
	{
		return GetFloatArray(key, 0.0f, 10);
	}
	
	// Get a float array
	public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
	{
		if(!HasKey(key))
		{
			ArrayList newList = new ArrayList(defaultSize);
			for(int i = 0; i < defaultSize; i++)
			{
				newList.Add(defaultValue);
			}
			instance.values[key] = newList;
		}
		
		ArrayList list = (ArrayList)instance.values[key];
		for(int i = 0; i < list.Count; i++)
		{
			if(list[i].GetType() != typeof(float)) list[i] = Convert.ToSingle(list[i]);
		}
		return (float[]) list.ToArray(typeof(float));
	}
	
	// Set a string array...
	public static bool SetStringArray(string key, string[] stringArray)
	{
		instance.values[key] = new ArrayList(stringArray);
		return true;
	}

	// Get a string array...
	public static string[] GetStringArray(string key)
	{
		return GetStringArray(key, "", 10);
	}

	// Get a string array with defaults...
	public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
	{
		if(!HasKey(key))
		{
			ArrayList newList = new ArrayList(defaultSize);
			for(int i = 0; i < defaultSize; i++)
			{
				newList.Add(defaultValue);
			}
			instance.values[key] = newList;
		}
		
		return (string[]) ((ArrayList)instance.values[key]).ToArray(typeof(string));
	}

	// Set an arrayList...
	public static void SetArrayList(string key, ArrayList arrayList)
	{
		// The caller's list itself is stored, not a copy, so later edits to it are saved.
		instance.values[key] = arrayList;
	}

	// Get an arrayList...
	public static ArrayList GetArrayList(string key)
	{
		// A missing key yields an empty list.
		return GetArrayList(key, "", 0);
	}

	// Get an arrayList...
	public static ArrayList GetArrayList(string key, object defaultValue, int defaultSize)
	{
		if(instance.values.ContainsKey(key))
		{
			// This returns the stored list itself, so edits to it change the prefs.
			return (ArrayList) instance.values[key];
		}
		
		ArrayList newList = new ArrayList();

		for(int i = 0; i < defaultSize; i++)
		{
			newList.Add(defaultValue);
		}
		
		instance.values[key] = newList;
		
		return newList;
	}

	// Check if a key has been used...
	public static bool HasKey(string key)
	{
		return instance.values.ContainsKey(key);
	}
	
	// Remove a key/value pair...
	public static void DeleteKey(string key)
	{
		instance.values.Remove(key);
	}
	
	// Delete all the player prefs...
	public static void DeleteAll()
	{
		instance.values.Clear();
	}

	public static int GetDataCount
	{
		get
		{
			return instance.values.Count;
		}
	}

	public static Hashtable Values
	{
		get
		{
			// This returns the live table, not a copy.
			return instance.values;
		}
	}



}
