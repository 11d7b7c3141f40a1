using UnityEngine;

public class AreaTransitions : MonoBehaviour
{
    private CameraController cam;
    public Vector2 newMinPos, newMaxPos;
    public Vector3 movePlayer;

    // Start is called before the first frame update
    void Start()
    {
        cam = Camera.main.GetComponent<CameraController>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Player") {
            // Swaps the camera's clamp bounds to those of the area being entered.
            cam.minPosition = newMinPos;
            cam.maxPosition = newMaxPos;
            // The offset is added to the current position, so it moves the player past the trigger
            // instead of sending them to a fixed spot.
            other.transform.position += movePlayer;
        }        
    }
}
