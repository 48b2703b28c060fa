/*
 * Display fills this object's GUIText with a credits list built from two strings, the second
 * appended to the first.
 */
using System;
using UnityEngine;
[Serializable]
public class CreditsText : MonoBehaviour
{
    public void Display ()
    {
        guiText.text = "This game was created by: \n\n Alex Sample \n Sam Placeholder \n";
        guiText.text = guiText.text + " Jamie Example \n Robin Demo \n Casey Tester";
    }
}
