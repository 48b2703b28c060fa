using UnityEngine;

public class solvoBex : fenneLix 
{
	// Use this for initialization
	void Start() 
    {
        // Starts the client's Init coroutine when this object first runs.
        StartCoroutine(Init());
	}
}
