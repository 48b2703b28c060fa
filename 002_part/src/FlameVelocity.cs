/*
 * Makes flame particles slow down and swell as they die out. Start caches the flame thrower's
 * emitter and an energy cutoff. Each FixedUpdate scales the velocity and size of the particles
 * below that cutoff, then writes the array back to the emitter.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class FlameVelocity : MonoBehaviour
{
	private ParticleEmitter partEmit;
	private float energyThreshold = 0f;
	public float speedDieOut = 0.25f;
	public float velocityGrow = 0.9f;
	public float sizeGrow = 1.1f;
	public GameObject flameThrower;
	
	public void  Start ()
	{
		
		partEmit = flameThrower.particleEmitter;
		// For example, maxEnergy 2 and speedDieOut 0.25 give a cutoff of 0.5.
		energyThreshold = (partEmit.maxEnergy * speedDieOut);
	}
	
	public void  FixedUpdate ()
	{
		Particle[] particlesArray = partEmit.particles;
		int index = 0;
		int particleCount = particlesArray.Length;
		while (index < particleCount)
		{
			if (particlesArray[RuntimeServices.NormalizeArrayIndex(particlesArray, index)].energy < energyThreshold)
			{
				// This runs every fixed step, so the effect compounds: three steps leave 0.9^3,
				// about 0.73, of the velocity.
				particlesArray[RuntimeServices.NormalizeArrayIndex(particlesArray, index)].velocity = (particlesArray[RuntimeServices.NormalizeArrayIndex(particlesArray, index)].velocity * velocityGrow);
				particlesArray[RuntimeServices.NormalizeArrayIndex(particlesArray, index)].size = (particlesArray[RuntimeServices.NormalizeArrayIndex(particlesArray, index)].size * sizeGrow);
			}
			index++;
		}
		// The edits reach the emitter only through this assignment.
		partEmit.particles = particlesArray;
	}
}
