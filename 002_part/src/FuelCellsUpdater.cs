/*
 * Shows the battery counter as collected over needed. Start picks the target from the Game
 * Manager's difficulty level and resets the count. After that the text is redrawn only in an
 * Update that finds the static hasToUpdate flag set, and that Update clears the flag.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class FuelCellsUpdater : MonoBehaviour
{
    public static int fuelCellsToCollect;
    public int fuelCellsNeeded = 0;
    public static bool hasToUpdate = false;
    
    public void Start()
    {
        object diffLevel = RuntimeServices.GetProperty(GameObject.Find("Game Manager").GetComponent(typeof(GameManager)), "difficultyLevel");

        // Difficulty 0 needs 50 batteries, 1 needs 100, and any other value needs 150.
        if (RuntimeServices.EqualityOperator(diffLevel, 0))
            fuelCellsNeeded = 50;
        else if (RuntimeServices.EqualityOperator(diffLevel, 1))
            fuelCellsNeeded = 100;
        else
            fuelCellsNeeded = 150;

        hasToUpdate = false;
        fuelCellsToCollect = fuelCellsNeeded;
        guiText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Batteries : ", fuelCellsNeeded - fuelCellsToCollect), "/"), fuelCellsNeeded);
    }
    
    public void Update()
    {
        if (hasToUpdate)
        {
            // Collected is needed minus still-to-collect, so 100 needed with 37 left shows
            // Batteries : 63/100.
            guiText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Batteries : ", fuelCellsNeeded - fuelCellsToCollect), "/"), fuelCellsNeeded);
            hasToUpdate = false;
        }
    }
}
