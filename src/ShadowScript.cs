/*
 * Moves its object smoothly toward target each frame and destroys the object once it is within 0.1
 * units.
 */
using UnityEngine;

public class ShadowScript : MonoBehaviour {
    public Vector2 target;
    Vector2 vel;

    private void Update()
    {
        if (Vector2.Distance(transform.position, target) > 0.1f)
            transform.position = Vector2.SmoothDamp(transform.position, target, ref vel, 0.08f);
        else
            Destroy(gameObject);
    }
}
