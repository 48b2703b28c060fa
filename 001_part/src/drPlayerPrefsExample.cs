#pragma warning disable 0219

using UnityEngine;
using System.Collections;

public class drPlayerPrefsExample : MonoBehaviour 
{
    private string newKey = "NewKey";
	private string	newVal = "NewVal";

	// custom PLAYER PREFS UI ( temporarily testing with OnGUI for simplicity )
	void OnGUI()
	{
		// Pushes the panel into the lower half of the screen.
		GUILayout.Space(Screen.height * 0.5f);

		// Status == Done indicates that drPlayerPrefs object is valid
		if (drPlayerPrefs.Instance.Status != drPlayerPrefs.ePlayerPrefsStatus.Done)
		{
			return;
		}

		// Values can still be null after Done, so the listing is skipped until a table exists.
		if (drPlayerPrefs.Values == null)
		{
			return;
		}

		// ==============================================
		// Display key-value pairs
		// ==============================================
		GUILayout.Label("drPlayerPrefs (Count = " + drPlayerPrefs.Values.Count + ")");
		GUILayout.Space(10);

		Hashtable	tblValues = drPlayerPrefs.Values;

		if (tblValues == null)
		{
			return;
		}
		
		// The foreach walks a copy, so Delete can remove the key from the table itself.
		foreach( DictionaryEntry entry in (Hashtable)tblValues.Clone())
		{
			GUILayout.BeginHorizontal();

			// Keys or values that are not strings show as empty labels because "as string" yields
			// null.
			GUILayout.Label(	entry.Key as string, GUILayout.Width(150));
			GUILayout.Label(	entry.Value as string, GUILayout.Width(150));

			if (GUILayout.Button("Delete"))
			{
				drPlayerPrefs.DeleteKey(entry.Key as string);
			}

			GUILayout.EndHorizontal();
		}

		// ==============================================
		// ADD key-value pairs
		// ==============================================
		GUILayout.Space(10);

		GUILayout.BeginHorizontal();
		newKey = GUILayout.TextField(newKey, GUILayout.Width(150));
		newVal = GUILayout.TextField(newVal, GUILayout.Width(150));

		if (GUILayout.Button("Set"))
		{
			// Set changes the local table only; Save must be pressed to keep it online.
			drPlayerPrefs.SetString(newKey, newVal);
		}
		GUILayout.EndHorizontal();
		
		// ==============================================
		// Save/Load TEST buttons
		// ==============================================
		if (GUILayout.Button("Save")) 
		{
			drPlayerPrefs.Save();
		}

		if (GUILayout.Button("Load")) 
		{
			drPlayerPrefs.Load();
		}		
	}
}
