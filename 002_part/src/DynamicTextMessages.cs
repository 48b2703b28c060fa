/*
 * Shows the static message set by other scripts for five seconds after textOn is raised, then
 * hides it. The message is reread every frame, so a change appears at once, but the change does
 * not restart the timer.
 */
using System;
using UnityEngine;
[Serializable]
public class DynamicTextMessages : MonoBehaviour
{
    public static string message;
    public static bool textOn = false;
    private float timer = 0f;
    public void Start ()
    {
        timer = 0f;
        textOn = false;
        guiText.text = String.Empty;
    }
    
    public void Update ()
    {
        if (textOn) {
            guiText.enabled = true;
            guiText.text = message;
            timer += Time.deltaTime;
        }
        if (timer >= 5) {
            textOn = false;
            guiText.enabled = false;
            timer = 0f;
        }
    }
}
