/*
 * Holds shared world helpers and the mute and pause keys. GetWorldSize measures the world sphere's
 * radius lazily and caches it in the static worldSize, which Start resets to 0 so it is measured
 * again. DistanceToSphere builds on that radius. Update toggles audio with M, pauses with P, and
 * resumes through the camera script on the same object.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class Globals : MonoBehaviour
{
	public static float worldSize = 0f;
	
	private GameObject textMessages;

	void Start () 
	{
		worldSize = 0f;
		textMessages = GameObject.Find("TextMessagesGUI");
	}

	public static float GetWorldSize()
	{
		// A value of 0 means not yet measured, so a failed lookup is retried on the next call.
		if (!worldSize.Equals(0f))
		{
			return worldSize;
		}
		else
		{
			GameObject worldSphere = GameObject.FindWithTag("worldSphere");
			worldSize = 0;
	
			if (worldSphere != null)
			{
				//Get the radius of the world: worldSize. 
				Vector3 relativeRadius = (Vector3)RuntimeServices.GetSlice(RuntimeServices.GetProperty(worldSphere.GetComponent(typeof(MeshFilter)), "sharedMesh"), "vertices", new object[] { 0 });
				// The radius is the length of mesh vertex 0 after scaling by the sphere's local
				// scale, so a vertex of length 0.5 with uniform scale 20 gives 10.
				relativeRadius = Vector3.Scale(relativeRadius, worldSphere.transform.localScale);
				worldSize = relativeRadius.magnitude;
			}
			else
			{
				Debug.Log("Cannot find object worldSphere");
			}
			
			return worldSize; 	
		}
	}
	
	//Return the distance between a GameObject and the center
	public static float DistanceToWorld(GameObject obj)
	{
		return GetWorldSize();
	}

	//Return the distance between vertexPosition to line of vertexDirection
  	public static float DistanceToSphere(Vector3 vertPos, Vector3 vertDirection) 
  	{
	    float worldSize = Globals.GetWorldSize();
	    //Center of the world AKA our position / center
	    Vector3 centerPos = (vertPos * -1);
	    float a = centerPos.magnitude;
	    float b = Vector3.Dot(centerPos, vertDirection);
		// The term a*a - b*b is the squared distance from the center to the line, where b is the
		// projection onto vertDirection, so b - sqrt(c) is the near hit. For example, vertPos
		// (0,0,-10), direction (0,0,1) and radius 5 give b 10, c 25 and a result of 5; a negative
		// c makes Mathf.Sqrt return NaN.
		float c = (worldSize * worldSize) - (a * a - b * b);
	    return b - Mathf.Sqrt(c);
    }  
	
	public void Update () 
	{
		// -- Toggle audio on/off --
		if (Input.GetKeyUp(KeyCode.M))
		{
			AudioListener.volume = (AudioListener.volume == 0 ? 1f : 0f);
            GameManager.musicPlaying = !GameManager.musicPlaying;
		}

		AdjustCharacterPosition camScript = (AdjustCharacterPosition)GetComponent(typeof(AdjustCharacterPosition));

		// -- Pause on/off --
		if (Input.GetKeyUp(KeyCode.P) && Time.timeScale == 1)
		{
			Time.timeScale = 0f;
			RuntimeServices.SetProperty(textMessages.GetComponent(typeof(DynamicTextMessages)), "message", "PAUSED");
			RuntimeServices.SetProperty(textMessages.GetComponent(typeof(DynamicTextMessages)), "textOn", true);
		}

		// Resuming needs no key: it happens once the camera sits at its minimum distance and is
		// not zooming out.
		if (Time.timeScale == 0 && camScript.cameraDistance == camScript.minCamDistance && !camScript.zoomingOut)
		{
			Time.timeScale = 1f;
			RuntimeServices.SetProperty(textMessages.GetComponent(typeof(DynamicTextMessages)), "message", String.Empty);
			RuntimeServices.SetProperty(textMessages.GetComponent(typeof(DynamicTextMessages)), "textOn", true);
		}
	}
}
