/*
 * Culls layers 0 to 7 beyond 120 and layer 8 beyond 200; the remaining layers stay at 0, which
 * means the far clip plane.
 */
using System;
using UnityEngine;
[Serializable]
public class CameraCurl : MonoBehaviour
{
    public void Start ()
    {
        var dists = new float[32];
        for (int i = 0; i < 8; i++)
            dists[i] = 120;
        dists[8] = 200;
        camera.layerCullDistances = dists;
    }
}
