/*
 * Eases the camera toward the target each LateUpdate, keeps its own depth, and holds it inside the
 * rectangle set by minPosition and maxPosition.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraController : MonoBehaviour
{
    public Transform target;
    public float smoothing;
    public Vector2 minPosition, maxPosition;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (transform.position != target.position) {
            Vector3 targetPosition = new Vector3(target.position.x, target.position.y, transform.position.z);

            targetPosition.x = Mathf.Clamp(targetPosition.x, minPosition.x, maxPosition.x);
            targetPosition.y = Mathf.Clamp(targetPosition.y, minPosition.y, maxPosition.y);

            // Smoothing is the share of the remaining distance covered each frame, so 0.1 closes
            // 10% per frame and 1 jumps straight there.
            transform.position = Vector3.Lerp(transform.position, targetPosition, smoothing);
        }
    }
}
