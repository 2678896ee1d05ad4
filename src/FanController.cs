/*
 * Runs two fans in turns. Each cycle lights a fan yellow as a warning, then red while its collider
 * is enabled and the fan sound plays, then blue again with the collider off. Start puts both fans
 * in that blue, collider-off state and launches one endless coroutine that alternates the fans,
 * with a random 1 to 4 second pause between cycles. Both fans share the single AudioSource that
 * Start adds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

public class FanController : MonoBehaviour
{
    [System.Serializable]
    public class FanSetup
    {
        public GameObject fan;
        public GameObject light;
        public Collider fanCollider;
    }

    public FanSetup fan1;
    public FanSetup fan2;

    public float yellowDuration = 3f;
    public float redDuration = 4f;

    public AudioClip fanSound;
    private AudioSource audioSource;

    void Start()
    {
        SetLightColor(fan1.light, Color.blue);
        SetLightColor(fan2.light, Color.blue);

        ToggleFanCollider(fan1, false);
        ToggleFanCollider(fan2, false);

        // The AudioSource is only added further down in Start. The first Play comes after the
        // yellow wait, so the source exists by then.
        StartCoroutine(ControlFan(fan1, fan2));

        if (fanSound == null)
        {
            Debug.LogError("Particle System ยังไม่ได้ถูกตั้งค่า!");
        }

        // เพิ่ม AudioSource และกำหนดค่าต่าง ๆ
        audioSource = gameObject.AddComponent<AudioSource>();
        if (fanSound != null)
        {
            audioSource.clip = fanSound;
            audioSource.loop = false;

        }
    }

    IEnumerator ControlFan(FanSetup currentFan, FanSetup nextFan)
    {
        while (true)
        {
            // Waits for the whole cycle of the current fan to finish before the pause starts.
            yield return StartCoroutine(StartFanCycle(currentFan));
            yield return new WaitForSeconds(Random.Range(1f, 4f));

            // Swaps the two fans so each loop runs the other one. The order is fan1, pause, fan2,
            // pause, fan1, and so on.
            var tempFan = nextFan;
            nextFan = currentFan;
            currentFan = tempFan;
        }
    }

    IEnumerator StartFanCycle(FanSetup fanSetup)
    {
        SetLightColor(fanSetup.light, Color.yellow);
        yield return new WaitForSeconds(yellowDuration);

        SetLightColor(fanSetup.light, Color.red);

        ToggleFanCollider(fanSetup, true);
        audioSource.Play();

        yield return new WaitForSeconds(redDuration);
        SetLightColor(fanSetup.light, Color.blue);

        audioSource.Stop();
        ToggleFanCollider(fanSetup, false);
    }

    void SetLightColor(GameObject light, Color color)
    {
        if (light != null)
        {
            Renderer lightRenderer = light.GetComponent<Renderer>();
            // Reading material gives this renderer its own material instance, so the color change
            // affects only this light.
            if (lightRenderer != null && lightRenderer.material != null)
            {
                lightRenderer.material.color = color;
            }
            else
            {
                Debug.LogWarning("Renderer หรือ Material ของวัตถุไม่พบ: " + light.name);
            }
        }
        else
        {
            Debug.LogWarning("Light GameObject ไม่พบ");
        }
    }

    void ToggleFanCollider(FanSetup fanSetup, bool isEnabled)
    {
        // A fan without a collider is skipped without a warning.
        if (fanSetup.fanCollider != null)
        {
            fanSetup.fanCollider.enabled = isEnabled;
        }
    }

    /// <summary>
    /// Reacts to this object's own trigger and only logs the contact.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        // ตรวจสอบว่าเป็น Player
        if (other.CompareTag("Player1") || other.CompareTag("Player2"))
        {
            Debug.Log("Player " + other.tag + " ถูกพัดลมชน!");
        }
    }
}
