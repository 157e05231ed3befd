using UnityEngine;

/// <summary>
/// The main camera eases every frame toward targetPosition, which the controllers set to each new
/// level.
/// </summary>
public class CameraController : MonoBehaviour
{
    public static Vector3 targetPosition;
    Vector3 vel;

    void Update()
    {
        transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref vel, 0.3f);
    }
}
