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
		// Particles whose remaining energy falls below this fraction of maxEnergy start to slow
		// and swell, e.g. maxEnergy 2 with speedDieOut 0.25 gives a threshold of 0.5.
		energyThreshold = (partEmit.maxEnergy * speedDieOut);
	}
	
	public void  FixedUpdate ()
	{
		Particle[] particlesArray;
		// The particles property hands back an array, so edits only take effect once it is
		// assigned back.
		particlesArray = partEmit.particles;
		{
			int _particlesArray = 0;
			int _particlesArrayLength = particlesArray.Length;
			while (_particlesArray < _particlesArrayLength)
			{
				if (particlesArray[RuntimeServices.NormalizeArrayIndex(particlesArray, _particlesArray)].energy < energyThreshold)
				{
					// Applied every fixed step, so velocity decays geometrically: 0.9 per step
					// leaves about 0.35 after ten steps.
					particlesArray[RuntimeServices.NormalizeArrayIndex(particlesArray, _particlesArray)].velocity = (particlesArray[RuntimeServices.NormalizeArrayIndex(particlesArray, _particlesArray)].velocity * velocityGrow);
					particlesArray[RuntimeServices.NormalizeArrayIndex(particlesArray, _particlesArray)].size = (particlesArray[RuntimeServices.NormalizeArrayIndex(particlesArray, _particlesArray)].size * sizeGrow);
				}
				_particlesArray++;
			}
		}
		// Writing the array back is what makes the changes visible.
		partEmit.particles = particlesArray;
	}
}
