/*
 * Split-screen camera that Start puts on the left or right half of the screen, and that LateUpdate
 * snaps without smoothing to a world-space offset from the target while looking at it.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    public Transform target; // เป้าหมายที่กล้องจะติดตาม
    public Vector3 offset = new Vector3(0, 5, -10); // ระยะห่างจากผู้เล่น
    public bool isPlayerOne = true; //ถ้าเป็นผู้เล่น 1 กล้องจะอยู่ฝั่งซ้าย แต่ถ้าเป็นผู้เล่น 2 กล้องจะอยู่ฝั่งขวา

    private Camera cam;

    void Start()
    {
        // กำหนดตำแหน่งของ Split Screen
        cam = GetComponent<Camera>();
        if (isPlayerOne)
        {
            cam.rect = new Rect(0, 0, 0.5f, 1); // ซ้าย
        }
        else
        {
            cam.rect = new Rect(0.5f, 0, 0.5f, 1); // ขวา
        }
    }

    void LateUpdate()
    {
        // ตรวจสอบ target ก่อนใช้งาน
        if (target != null)
        {
            // The offset is in world space, so the camera does not swing round as the target
            // turns; the default (0, 5, -10) sits above and behind along world z.
            transform.position = target.position + offset;
            transform.LookAt(target);
        }
    }
}
