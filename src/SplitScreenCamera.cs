/*
 * Splits the screen into left and right halves for camera1 and camera2. After the players move
 * each frame, it eases each camera toward its player plus offset and aims it at that player.
 */
using UnityEngine;

public class SplitScreenCamera : MonoBehaviour
{
    [Header("Players")]
    public Transform player1; 
    public Transform player2; 

    [Header("Cameras")]
    public Camera camera1; 
    public Camera camera2; 

    [Header("Camera Settings")]
    public Vector3 offset = new Vector3(0f, 5f, -10f); 
    public float smoothSpeed = 5f; 

    void Start()
    {
        if (camera1 != null)
        {
            camera1.rect = new Rect(0f, 0f, 0.5f, 1f); 
        }

        if (camera2 != null)
        {
            camera2.rect = new Rect(0.5f, 0f, 0.5f, 1f); 
        }
    }

    /// <summary>
    /// LateUpdate runs after Update, so each camera follows the player's position for this frame.
    /// </summary>
    void LateUpdate()
    {
        if (player1 != null && camera1 != null)
        {
            Vector3 desiredPosition = player1.position + offset;
            // Each frame closes a fraction of the gap equal to smoothSpeed times deltaTime. At 5
            // and 60 fps that is about 8% of the remaining distance.
            Vector3 smoothedPosition = Vector3.Lerp(camera1.transform.position, desiredPosition, smoothSpeed * Time.deltaTime);
            camera1.transform.position = smoothedPosition;

            camera1.transform.LookAt(player1);
        }

        if (player2 != null && camera2 != null)
        {
            Vector3 desiredPosition = player2.position + offset;
            Vector3 smoothedPosition = Vector3.Lerp(camera2.transform.position, desiredPosition, smoothSpeed * Time.deltaTime);
            camera2.transform.position = smoothedPosition;

            camera2.transform.LookAt(player2);
        }
    }
}
