// Replaces the minimap asset (outside code, not in this repository): its camera follows a target
// from above, turned with the yaw of the view camera.
using UnityEngine;

public class miniCameraScript : MonoBehaviour
{
    public Transform camera;
    public Transform MiniMapTarget;
    public float height = 30f;

    void LateUpdate()
    {
        if (MiniMapTarget == null || camera == null) return;
        transform.position = MiniMapTarget.position + Vector3.up * height;
        Vector3 f = camera.forward;
        transform.rotation = Quaternion.Euler(90f, (float)(System.Math.Atan2(f.x, f.z) * 180 / System.Math.PI), 0f);
    }
}

public class Radar : MonoBehaviour
{
    public Transform helpTransform;
}
