/*
 * Fires a burst of maxBullets bullets, one every fireInterval seconds, when StartFiring is called.
 * Each shot gives a prefab bullet an impulse along firePoint's forward axis and briefly shakes
 * both player cameras. isFiring blocks a second burst until the current one ends.
 */
using System.Collections;
using UnityEngine;

public class Gun : MonoBehaviour
{
    public GameObject bulletPrefab; 
    public Transform firePoint; 
    public float bulletSpeed = 10f; 
    public float fireInterval = 2f;
    public int maxBullets = 5;
    public float bulletForce = 200f;

    public Camera player1Camera;
    public Camera player2Camera;
    public float shakeDuration = 0.1f;
    public float shakeMagnitude = 0.1f;
    
    private int bulletsFired = 0;
    private bool isFiring = false;

    public void StartFiring()
    {
        // Calls made during a burst are ignored, and bulletsFired restarts only for a new burst.
        if (!isFiring)
        {
            isFiring = true;
            bulletsFired = 0;
            StartCoroutine(FireBullets());
        }
    }

    private IEnumerator FireBullets()
    {
        while (bulletsFired < maxBullets)
        {
            FireBullet();
            bulletsFired++;
            // With the defaults, the five shots go off at 0, 2, 4, 6 and 8 seconds, and isFiring
            // clears at 10.
            yield return new WaitForSeconds(fireInterval);
        }
        isFiring = false;
    }

    private void FireBullet()
    {
        // A skipped shot still counts toward the burst, because FireBullets increments
        // bulletsFired in any case.
        if (firePoint == null || bulletPrefab == null)
        {
            Debug.LogWarning("FirePoint หรือ BulletPrefab ไม่ได้ถูกตั้งค่า");
            return;
        }

        GameObject bullet = Instantiate(bulletPrefab, firePoint.position, firePoint.rotation);
        Rigidbody rb = bullet.GetComponent<Rigidbody>();
        
        if (rb != null)
        {
            rb.AddForce(firePoint.forward * bulletForce, ForceMode.Impulse); 
        }

        if (player1Camera != null)
            StartCoroutine(ShakeCamera(player1Camera));

        if (player2Camera != null)
            StartCoroutine(ShakeCamera(player2Camera));

        Debug.Log("ยิงกระสุนพร้อมหน้าจอสั่น!");
    }

    private IEnumerator ShakeCamera(Camera cam)
    {
        // The camera is shaken around its saved localPosition, which is restored once
        // shakeDuration has passed.
        Vector3 originalPosition = cam.transform.localPosition;
        float elapsed = 0f;

        while (elapsed < shakeDuration)
        {
            float x = Random.Range(-1f, 1f) * shakeMagnitude;
            float y = Random.Range(-1f, 1f) * shakeMagnitude;
            // Only x and y move, each by up to shakeMagnitude; z stays put.
            cam.transform.localPosition = originalPosition + new Vector3(x, y, 0);
            elapsed += Time.deltaTime;
            yield return null;
        }

        cam.transform.localPosition = originalPosition;
    }
}
