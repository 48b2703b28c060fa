/*
 * Keeps the real seconds between Update calls in the static deltaTime; the first call measures
 * from zero, giving the time since startup.
 */
using UnityEngine;

public class drTime {
    private static drTime instance;

    public static float deltaTime;
    private float previousTime;

    public drTime() {
        instance = this;
    }

    public static drTime Instance {
        get { return instance; }
    }

    public void Update() {
        deltaTime = Time.realtimeSinceStartup - previousTime;
        previousTime = Time.realtimeSinceStartup;
    }
}
