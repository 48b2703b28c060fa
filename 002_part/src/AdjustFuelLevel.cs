/*
 * Shows a fuel icon near the top-right corner, choosing a texture from the static fuelCharge
 * whenever other code sets hasToUpdate. Once fuelCharge is exactly zero, a four-second countdown
 * hides the icon and then restarts.
 */
using System;
using UnityEngine;
[Serializable]
public class AdjustFuelLevel : MonoBehaviour
{
    public Texture2D fuel1tex;
    public Texture2D fuel2tex;
    public Texture2D fuel3tex;
    public Texture2D fuel4tex;
    public Texture2D fuel5tex;
    public Texture2D fuel0tex;
    private Texture2D texture;
    private float delayTime = 4f;
    public static bool hasToUpdate = false;
    public static float fuelCharge = 100f;
    public static bool showFlameThrower = false;
    private GUIStyle myStyle;
    public void Start ()
    {
        hasToUpdate = false;
        delayTime = 4f;
        fuelCharge = 0;
        guiTexture.enabled = false;
        myStyle = new GUIStyle();
        texture = fuel1tex;
        showFlameThrower = false;    
    }
    
    public void OnGUI ()
    {
        // The area starts 100 pixels from the right edge, so the 96-pixel box leaves a 4-pixel
        // margin.
        GUILayout.BeginArea(new Rect(Screen.width - 100, 15, 128, 128));
        if (showFlameThrower)
            GUI.Box(new Rect(0, 0, 96, 96),texture, myStyle);
        GUILayout.EndArea();
    }
    
    public void Update ()
    {
        // The zero case is tested first, so fuel0tex is only chosen for a negative charge; the
        // countdown keeps its remaining time if fuel rises again.
        if (fuelCharge == 0)
            delayTime -= Time.deltaTime;
        else if(hasToUpdate) {
            showFlameThrower = true;
            // The bands are 20 wide: a charge of 70 selects fuel2tex.
            if (fuelCharge > 80)
                texture = fuel1tex;
            else if (fuelCharge > 60)
                texture = fuel2tex;
            else if (fuelCharge > 40)
                texture = fuel3tex;
            else if (fuelCharge > 20)
                texture = fuel4tex;
            else if (fuelCharge > 0)
                texture = fuel5tex;
            else
                texture = fuel0tex;
        }
        if (delayTime <= 0) {
            showFlameThrower = false;
            delayTime = 4f;
        }
    }
}
