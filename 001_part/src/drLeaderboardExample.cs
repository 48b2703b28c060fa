/*
 * Shows a test window for editing a user id, three score values and one option string, then hands
 * them to drLeaderboard.Instance to post a score or request scores. The window is drawn only while
 * showLeaderboard is set and the singleton exists, and edits stay in the fields between frames.
 */
#pragma warning disable 0219

using System;
using UnityEngine;

public class drLeaderboardExample : MonoBehaviour 
{
    public bool showLeaderboard = false;

    private string userId = "1";
    private string[] vals = { "100", "20", "10" };
    private string[] opts = { "Level"};

    // Display Leaderboard window
    
    void OnGUI()
    {
        
        // showLeaderboard decides which of the two buttons is drawn, so only one button sits in
        // the bottom 20 pixels and its label names the action a click will take.
        if ((showLeaderboard == false) && (GUI.Button(new Rect(0, Screen.height  - 20, 150, 20), "Show Leaderboard")))
        {
            showLeaderboard = true;
        }
        else if ((showLeaderboard == true) && (GUI.Button(new Rect(0, Screen.height - 20, 150, 20), "Hide Leaderboard")))
        {
            showLeaderboard = false;
        }
        
                

        if ((showLeaderboard) && (drLeaderboard.Instance != null))
        {
             int wid = 0;

             // The window covers the middle 80% of the screen: on 1920x1080 it starts at 192,108
             // and is 1536 by 864.
             Rect winRect = new Rect(Screen.width * 0.1f,Screen.height * 0.1f, Screen.width * 0.8f, Screen.height * 0.8f);
             
                GUI.Window(wid, winRect, LeaderboardWindow, "solvoBex Leaderboard Example");

            
        }
    }

    void LeaderboardWindow(int id)
    {
        drLeaderboard.Instance.Embed();

           
            GUILayout.FlexibleSpace();
        

        GUILayout.BeginHorizontal();
        GUILayout.Label("userId: ");
        userId = GUILayout.TextField(userId);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        // Each text field writes straight back into vals, so PostScore receives the typed strings
        // exactly as entered.
        for (int i = 0; i < vals.Length; ++i)
        {
            GUILayout.Label("val" + (i + 1) + ": ");
            vals[i] = GUILayout.TextField(vals[i]);
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        for (int j = 0; j < opts.Length; ++j)
        {
            GUILayout.Label("opts" + (j + 1) + ": ");
            opts[j] = GUILayout.TextField(opts[j]);
        }
        GUILayout.EndHorizontal();

        if (GUILayout.Button("Post Score!"))
        {
            // A userId that is not a whole number goes as 0, which PostScore refuses with a warning.
            int postUserId;
            int.TryParse(userId, out postUserId);
            drLeaderboard.Instance.PostScore(postUserId, vals, opts);
        }

        

        if (GUILayout.Button("Update Leaderboard!"))
        {
            // Scores are requested with the same opts array that posting uses.
            drLeaderboard.Instance.GetScores(opts);
        }
        
    }
}
