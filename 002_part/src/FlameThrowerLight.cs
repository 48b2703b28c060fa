/*
 * Drives this object's Light from the parent's particle emitter, scaling intensity by the live
 * particle count over maxEmission times maxEnergy.
 */
using System;
using UnityEngine;
[Serializable]
public class FlameThrowerLight : MonoBehaviour
{
    public float lightIntensity = 2f;
    private float maxParticles;
    public void Start ()
    {
        maxParticles = gameObject.transform.parent.particleEmitter.maxEmission * gameObject.transform.parent.particleEmitter.maxEnergy;
    }
    
    public void Update ()
    {
        if (gameObject.transform.parent.particleEmitter.particleCount > 0) {
            gameObject.light.enabled = true;
            // With maxEmission 50 and maxEnergy 2, 50 live particles give 50 × 2 / 100 = 1.
            gameObject.light.intensity = gameObject.transform.parent.particleEmitter.particleCount * lightIntensity / maxParticles;
        } else {
            gameObject.light.enabled = false;
        }
    }
}
