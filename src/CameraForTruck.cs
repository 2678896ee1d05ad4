/*
 * Split-screen follow camera like CameraFollow, but with the offset kept in world space so it does
 * not swing round as the target turns, and with no obstruction check.
 */
using UnityEngine;

public class CameraForTruck : MonoBehaviour
{
    public Transform target; // เป้าหมายที่กล้องจะติดตาม
    public Vector3 offset; // ระยะห่างระหว่างกล้องเป้าหมาย

    public float followSpeed = 5f; // ความเร็วในการติดตาม
    public float rotationSpeed = 10f; // ความเร็วในการหมุนตาม
    public bool isPlayer1 = true; // กล้องของผู้เล่น 1 หรือ 2
    public Camera cam;

    void Start()
    {
        if (cam == null)
        {
            Debug.LogError("Camera is not assigned in CameraFollowSplitScreen script!");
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
    }

    void LateUpdate()
    {
        if (target == null)
        {
            Debug.LogWarning("Target is not assigned in CameraFollowSplitScreen script!");
            return;
        }

        // หน่วงกล้องให้เคลื่อนที่ตาม target อย่างนุ่มนวล
        Vector3 targetPosition = target.position + offset;
        // The Lerp factor is followSpeed × deltaTime, about 0.083 at 60 fps, so each frame closes
        // about 8% of the remaining distance; it clamps at 1 when a frame is long.
        transform.position = Vector3.Lerp(transform.position, targetPosition, followSpeed * Time.deltaTime);

        // หมุนกล้องให้มองไปที่เป้าหมาย
        Quaternion targetRotation = Quaternion.LookRotation(target.position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
    }
}
