/*
 * Jitters the camera's local position at random every frame for duration seconds each time
 * TriggerShake is called, then puts it back; overlapping shakes share one rest position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public float duration = 0.1f;
    public float magnitude = 0.1f;
    /// <summary>
    /// Number of shakes in progress; the rest position is captured only when this goes from 0 to 1.
    /// </summary>
    private int shakes;
    private Vector3 originalPosition;

    // ฟังก์ชันสำหรับเรียกเขย่ากล้อง
    public void TriggerShake()
    {
        StartCoroutine(Shake());
    }

    private IEnumerator Shake()
    {
        // A shake started during another keeps the rest position the first one captured.
        if (shakes++ == 0) originalPosition = transform.localPosition;
        float elapsed = 0.0f;

        while (elapsed < duration)
        {
            // With magnitude 0.1 each axis offset lies in [-0.1, 0.1]; z is left alone.
            float x = Random.Range(-1f, 1f) * magnitude;
            float y = Random.Range(-1f, 1f) * magnitude;

            transform.localPosition = originalPosition + new Vector3(x, y, 0);

            elapsed += Time.deltaTime;

            yield return null;
        }

        // คืนค่ากล้องกลับไปที่ตำแหน่งเดิม
        transform.localPosition = originalPosition;
        shakes--;
    }
}
