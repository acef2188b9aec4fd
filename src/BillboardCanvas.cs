/*
 * Copies the main camera's rotation onto this object every frame, so it keeps facing the camera.
 */
using UnityEngine;

public class BillboardCanvas : MonoBehaviour {
    Transform thisTransform;
    Transform cameraTransform;
    void Awake() {
        thisTransform = this.transform;
        cameraTransform = Camera.main.transform;
    }
    void Update() {
        thisTransform.rotation = cameraTransform.rotation;
    }
}
