/*
 * Draws the HUD captions on each GUI pass: Health at the left of a 20-pixel strip, and Fuel near
 * its right edge only while the FuelIndicator's AdjustFuelLevel reports showFlameThrower.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class LabelsGUI : MonoBehaviour
{
	public GUIStyle myStyle;
	
	public void  OnGUI ()
	{
		GUILayout.BeginArea(new Rect(35, 3, Screen.width - 35, 20));
		GUI.Label(new Rect(0,0,96,96), "Health", myStyle);
		if (RuntimeServices.ToBool(RuntimeServices.GetProperty(GameObject.Find("FuelIndicator").GetComponent(typeof(AdjustFuelLevel)), "showFlameThrower")))
		{
			GUI.Label(new Rect(Screen.width-100, 0, 96, 96), "Fuel", myStyle);
		}
		GUILayout.EndArea();
	}
}
