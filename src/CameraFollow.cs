/*
 * Split-screen chase camera: Start gives player 1 the left half of the screen and player 2 the
 * right half. LateUpdate eases the camera toward an offset turned with the target's rotation,
 * pulling it in to the hit point when collisionMask geometry blocks the line from the target, then
 * turns it to face the target.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform target;
    public Vector3 offset;
    public float followSpeed = 5f;
    public float rotationSpeed = 10f;
    public bool isPlayer1 = true; // กล้องของผู้เล่น 1 หรือ 2
    public LayerMask collisionMask; // เพิ่มตัวแปรสำหรับการตรวจสอบการชน
    public Camera cam;

    private Vector3 currentOffset;

    void Start()
    {
        if (cam == null)
        {
            Debug.LogError("Camera is not assigned in CameraFollow script!");
            return;
        }

        if (isPlayer1)
        {
            cam.rect = new Rect(0f, 0f, 0.5f, 1f); // ผู้เล่น 1 อยู่ทางซ้าย
        }
        else
        {
            cam.rect = new Rect(0.5f, 0f, 0.5f, 1f); // ผู้เล่น 2 อยู่ทางขวา
        }
        currentOffset = offset;
    }

    /// <summary>
    /// LateUpdate runs after every Update, so the target has already moved this frame.
    /// </summary>
    void LateUpdate()
    {
        if (target == null)
        {
            Debug.LogWarning("Target is not assigned in CameraFollow script!");
            return;
        }

        // TransformDirection rotates the offset without scaling it, so an offset of (0, 2, -5)
        // stays behind the target as it turns.
        Vector3 desiredPosition = target.position + target.TransformDirection(offset);
        RaycastHit hit;

        // ตรวจสอบว่ามีวัตถุบังอยู่ระหว่างกล้องกับเป้าหมายหรือไม่
        if (Physics.Raycast(target.position, (desiredPosition - target.position).normalized, out hit, offset.magnitude, collisionMask))
        {
            // ถ้ามีการชนกับวัตถุ, ให้ใช้ตำแหน่งของวัตถุที่บังแทน
            transform.position = Vector3.Lerp(transform.position, hit.point, followSpeed * Time.deltaTime);
        }
        else
        {
            // ถ้าไม่มีการชน, กลับไปใช้ตำแหน่ง offset ตามปกติ
            transform.position = Vector3.Lerp(transform.position, desiredPosition, followSpeed * Time.deltaTime);
        }

        // หมุนกล้องให้มองไปที่เป้าหมาย
        Quaternion desiredRotation = Quaternion.LookRotation(target.position - transform.position, Vector3.up);
        // The Slerp factor is rotationSpeed × deltaTime, about 0.17 at 60 fps.
        transform.rotation = Quaternion.Slerp(transform.rotation, desiredRotation, rotationSpeed * Time.deltaTime);
    }
}
