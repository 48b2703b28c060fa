/*
 * Holds this object at a fixed distance from the world origin and drives an optional camera. Start
 * stores the distance from Globals.DistanceToWorld and turns on camera handling only if
 * targetCamera is already set. LateUpdate restores that radius, points the object's up away from
 * the origin, and, when camera handling is on, calls SetCamera every frame to step the zoom and
 * place the camera.
 */
using System;
using UnityEngine;
[Serializable]
public class AdjustCharacterPosition : MonoBehaviour
{
    private bool hasCamera = false;
    private float distanceToOrigin;
    public Transform targetCamera;
    public float cameraDistance = 25f;
    public int updateFrame = 1;
    private int frameCount = 0;
    public bool noTilt = false;
    public float cameraFocus = 0f;
    public float zoomSpeed = 1000f;
    public float maxCamDistance = 50f;
    public float minCamDistance = 25f;
    public bool zoomingOut = false;
    public bool zoomingIn = false;
    public float camRotationSpeed = 10f;
    public void Start ()
    {
        hasCamera = false;
        frameCount = 0;
        distanceToOrigin = Globals.DistanceToWorld(gameObject);
        if (targetCamera != null) {
            hasCamera = true;
            SetCamera(transform.position.normalized);
        }
    }
    
    public void LateUpdate ()
    {
        var pos = transform.position.normalized;
        // Tangent to the sphere and at right angles to the object's right axis, this becomes the
        // new facing.
        var stickOnPlanetDirection = Vector3.Cross(transform.right, pos);
        frameCount++;
        // The snap runs only when the counter exceeds updateFrame, so with updateFrame 1 it
        // happens every second frame.
        if (frameCount > updateFrame) {
            frameCount = 0;
            transform.position = pos * distanceToOrigin;
            transform.LookAt(transform.position + stickOnPlanetDirection, pos);
        }
        if (hasCamera)
            SetCamera(pos);
    }
    
    public void SetCamera (Vector3 posNormalized)
    {
        if (zoomingOut) {
            // The step is per call and not scaled by time: at zoomSpeed 1000 it adds about 33.3,
            // so 25 overshoots to 58.3 and is clamped to 50.
            cameraDistance += zoomSpeed * 1f / 30f;
            if (cameraDistance > maxCamDistance) {
                zoomingOut = false;
                cameraDistance = maxCamDistance;
            }
        }
        if (zoomingIn) {
            cameraDistance -= zoomSpeed * 1f / 30f;
            if (cameraDistance < minCamDistance) {
                zoomingIn = false;
                cameraDistance = minCamDistance;
            }
        }
        if (noTilt) {
            // Calculate vector projection
            var projectVectorUpPlanet = (targetCamera.up - (Vector3.Dot(targetCamera.up,posNormalized) * posNormalized)).normalized;
            // Interpolate
            var interpolatedUp = Vector3.Lerp(projectVectorUpPlanet, transform.forward, Time.deltaTime * camRotationSpeed);
            targetCamera.position = transform.position + posNormalized * cameraDistance * 1.3f;
            targetCamera.LookAt(transform.position + interpolatedUp * cameraFocus,interpolatedUp);
        } else {
            // This branch needs a Rigidbody on this object; the camera trails by 0.9 of its
            // velocity and looks along that velocity.
            targetCamera.position = transform.position + posNormalized * cameraDistance - ((Rigidbody)GetComponent(typeof(Rigidbody))).velocity * 0.9f;
            targetCamera.LookAt(transform.position + ((Rigidbody)GetComponent(typeof(Rigidbody))).velocity,transform.forward);
        }
    }
}
