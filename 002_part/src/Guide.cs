/*
 * Shows one-time hints through the static DynamicTextMessages fields. It shows a goal message on
 * the first Update, a flamethrower hint once fuelCharge is above 0, and a movement hint if the
 * player has not moved within hintTimer seconds of Start. Each hint's flag lets it fire at most
 * once per Start.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class Guide : MonoBehaviour
{
	private int state = 0;
	private object timer;
	private DynamicTextMessages ui;
	private AdjustFuelLevel ft;
	private PlayerMovement pg;
	private bool flamethrower = false;
	private bool move = false;
	private bool zoom = false;
	public float hintTimer = 10f;
	
	public void  Start ()
	{
		state = 0;
		timer = Time.time;
		ui = (DynamicTextMessages)GameObject.Find("TextMessagesGUI").GetComponent(typeof(DynamicTextMessages));
		ft = (AdjustFuelLevel)GameObject.Find("FuelIndicator").GetComponent(typeof(AdjustFuelLevel));
		pg = (PlayerMovement)GameObject.Find("PlayerGroup").GetComponent(typeof(PlayerMovement));
		flamethrower = false;
		move = false;
		zoom = false;
	}
	
	public void  Update ()
	{
		if (state == 0) {
			DynamicTextMessages.message = "Collect batteries and get to the spaceship!";
			DynamicTextMessages.textOn = true;
			state++;
		}
		// The checks run in order within one frame, so a later hint can overwrite an earlier
		// message set in that same frame.
		if (!flamethrower && AdjustFuelLevel.fuelCharge > 0) {
			DynamicTextMessages.message = "Hold spacebar to shoot flames!";
			DynamicTextMessages.textOn = true;
			flamethrower = true;
		}
		// The timer field holds Time.time from Start, so with Start at 3 s and hintTimer 10 this
		// hint can appear after 13 s.
		if (!move && !pg.hasMoved && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", RuntimeServices.InvokeBinaryOperator("op_Subtraction", Time.time, timer), hintTimer))) {
			DynamicTextMessages.message = "Use W,A,S,D to move around the sphere";
			DynamicTextMessages.textOn = true;
			move = true;
		}
	}
}
