/*
 * Drives one of two player bubbles from the keyboard, with isPlayer1 choosing the key set, the tag
 * given to weapons it holds and the enemy weapon tag it reacts to. Each Update first sets the
 * rigidbody velocity for floating. It then applies yaw and roll, and adds dash and punch impulses
 * that later frames' floating blends away. Weapons live in two hand slots: trigger contact
 * attaches a weapon and retags it for this player, while the drop key or a steal detaches it and
 * restores the "Weapon" tag. A retagged weapon striking the other bubble makes that bubble call
 * KillPlayer, which scores through GameManager. Start caches the rigidbody, adds the audio source
 * and records the arm rest rotations that later frames rely on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BubbleMovement : MonoBehaviour
{
    /// <summary>
    /// Player 1 uses W, S, Q, E, A, D, LeftShift, LeftControl and X; player 2 uses Up, Down, Left
    /// and Right arrows, Period, Slash, RightShift, RightControl and Quote.
    /// </summary>
    public bool isPlayer1 = true;  // ใช้ค่าของผู้เล่น 1 หรือ 2

    public Transform leftHand;
    public Transform rightHand;
    /// <summary>
    /// Null means the hand is free; PickupWeapon fills these slots through AttachWeaponToHand and
    /// RemoveWeapon clears them.
    /// </summary>
    private GameObject leftWeapon;
    private GameObject rightWeapon;

    /// <summary>
    /// Vertical speeds in units per second that HandleFloating writes straight into the velocity;
    /// descendSpeed is negative so the down key sinks the bubble.
    /// </summary>
    public float floatSpeed = 0.5f;
    public float fastFloatSpeed = 2f;
    public float descendSpeed = -1f;
    /// <summary>
    /// dashForce and punchForce are applied as impulses, so the velocity change they cause depends
    /// on the rigidbody's mass.
    /// </summary>
    public float dashForce = 10f;
    public float punchForce = 5f;
    public float rotationSpeed = 50f;
    public float tiltSpeed = 20f;

    private Rigidbody rb;
    public Transform leftArm;
    public Transform rightArm;
    /// <summary>
    /// Captured once in Start, before any punch has moved the arms.
    /// </summary>
    private Quaternion leftArmRest;
    private Quaternion rightArmRest;

    public AudioClip swordSound;
    public AudioClip punchSound;
    /// <summary>
    /// Added in Start and shared by the punch, dash and kill sounds through PlayOneShot.
    /// </summary>
    private AudioSource audioSource;

    public GameObject deathEffectPrefab;

    void Start()
    {
        rb = GetComponent<Rigidbody>();

        // ตรวจสอบว่าเสียงถูกตั้งค่าหรือยัง
        if (swordSound == null && punchSound == null)
        {
            // Logged only when both clips are unassigned; Start carries on either way.
            Debug.LogError("Particle System ยังไม่ได้ถูกตั้งค่า!");
        }

        // ใช้ AudioSource ปกติ ไม่ต้องใช้ Post Processing
        audioSource = gameObject.AddComponent<AudioSource>();

        // กำหนดเสียงเดี๋ยวเมื่อ Player เริ่มเกม
        if (punchSound != null)
        {
            audioSource.clip = punchSound;
            audioSource.loop = false;  // ไม่ให้วนลูป
        }

        // Every punch swings back to these, even one started mid-swing.
        leftArmRest = leftArm.localRotation;
        rightArmRest = rightArm.localRotation;
    }

    /// <summary>
    /// Floating runs first because it sets rb.velocity; dash and punch impulses added later in the
    /// same frame then ease away over the next frames.
    /// </summary>
    void Update()
    {
        HandleFloating();
        HandleRotation();
        HandleTilt();
        HandleDash();
        HandlePunch();
        HandleDrop();
    }

    /// <summary>
    /// Yaw about the bubble's own up axis; Q or Period wins if both keys are held, and at
    /// rotationSpeed 50 one second of holding turns 50 degrees.
    /// </summary>
    void HandleRotation()
    {
        if (isPlayer1)
        {
            if (Input.GetKey(KeyCode.Q))
                transform.Rotate(Vector3.up, -rotationSpeed * Time.deltaTime);
            else if (Input.GetKey(KeyCode.E))
                transform.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);
        }
        else
        {
            if (Input.GetKey(KeyCode.Period))
                transform.Rotate(Vector3.up, -rotationSpeed * Time.deltaTime);
            else if (Input.GetKey(KeyCode.Slash))
                transform.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Rolls about the local forward axis only while the player's Control key is held, which is
    /// also what stops HandlePunch from punching with the same A/D or arrow keys.
    /// </summary>
    void HandleTilt()
    {
        if (isPlayer1)
        {
            if (Input.GetKey(KeyCode.LeftControl))
            {
                if (Input.GetKey(KeyCode.A))
                    transform.Rotate(Vector3.forward, tiltSpeed * Time.deltaTime);
                else if (Input.GetKey(KeyCode.D))
                    transform.Rotate(Vector3.forward, -tiltSpeed * Time.deltaTime);
            }
        }
        else
        {
            if (Input.GetKey(KeyCode.RightControl))
            {
                if (Input.GetKey(KeyCode.LeftArrow))
                    transform.Rotate(Vector3.forward, tiltSpeed * Time.deltaTime);
                else if (Input.GetKey(KeyCode.RightArrow))
                    transform.Rotate(Vector3.forward, -tiltSpeed * Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// Picks the vertical target: the up key gives fastFloatSpeed, the down key descendSpeed, and
    /// neither gives the slow floatSpeed rise; the up key wins if both are held.
    /// </summary>
    void HandleFloating()
    {
        float targetSpeed;

        if (isPlayer1)
        {
            if (Input.GetKey(KeyCode.W))
                targetSpeed = fastFloatSpeed;
            else if (Input.GetKey(KeyCode.S))
                targetSpeed = descendSpeed;
            else
                targetSpeed = floatSpeed;
        }
        else
        {
            if (Input.GetKey(KeyCode.UpArrow))
                targetSpeed = fastFloatSpeed;
            else if (Input.GetKey(KeyCode.DownArrow))
                targetSpeed = descendSpeed;
            else
                targetSpeed = floatSpeed;
        }

        // Drifts forward at 0.5 units per second plus the vertical speed; e.g. holding W gives
        // (forward * 0.5) + (0, 2, 0). Speed a dash or punch adds eases back to the drift over
        // a fraction of a second instead of ending with the frame.
        Vector3 drift = Vector3.Lerp(rb.velocity, transform.forward * 0.5f, 5f * Time.deltaTime);
        // Only x and z are eased; y is overwritten every frame, so the vertical part of any
        // impulse vanishes at once. The Lerp factor is 5 × deltaTime, about 0.083 at 60 fps, so
        // each frame closes roughly 8% of the gap to the drift; Lerp clamps the factor at 1, so at
        // 5 fps or slower the drift is reached in one frame. The forward.y term gives a tilted
        // bubble a vertical share of the drift.
        rb.velocity = new Vector3(drift.x, transform.forward.y * 0.5f + targetSpeed, drift.z);
    }

    /// <summary>
    /// GetKeyDown gives one punch per press; if both keys go down in the same frame, only the left
    /// arm punches.
    /// </summary>
    void HandlePunch()
    {
        if (isPlayer1)
        {
            // Like player 2, player 1 skips punching while Control turns A or D into a roll.
            if (!Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.A))
            {
                Punch(leftArm, -transform.right);
                audioSource.PlayOneShot(punchSound);
            }
            else if (!Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.D))
            {
                Punch(rightArm, transform.right);
                audioSource.PlayOneShot(punchSound);
            }
        }
        else
        {
            if (!Input.GetKey(KeyCode.RightControl))
            {
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    Punch(leftArm, -transform.right);
                    audioSource.PlayOneShot(punchSound);
                }
                else if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    Punch(rightArm, transform.right);
                    audioSource.PlayOneShot(punchSound);
                }
            }
        }
    }

    /// <summary>
    /// The dash impulse goes along the bubble's facing and reuses the punch sound.
    /// </summary>
    void HandleDash()
    {
        if (isPlayer1)
        {
            if (Input.GetKeyDown(KeyCode.LeftShift))
            {
                rb.AddForce(transform.forward * dashForce, ForceMode.Impulse);
                audioSource.PlayOneShot(punchSound);
            }
        }
        else
        {
            if (Input.GetKeyDown(KeyCode.RightShift))
            {
                rb.AddForce(transform.forward * dashForce, ForceMode.Impulse);
                audioSource.PlayOneShot(punchSound);
            }
        }
    }

    /// <summary>
    /// Each punch pushes the bubble along direction, to the side of the punching arm.
    /// </summary>
    void Punch(Transform arm, Vector3 direction)
    {
        // The swing runs over the next frames as a coroutine, while the impulse below takes effect
        // now.
        StartCoroutine(PunchAnimation(arm));
        // direction is a unit axis of the transform, so the impulse magnitude equals punchForce.
        rb.AddForce(direction * punchForce, ForceMode.Impulse);
    }

    /// <summary>
    /// Swings the arm from its cached rest rotation to a fixed local rotation of -90 degrees on z
    /// for the left arm, or +90 for the right, over 0.2 seconds, then back over another 0.2
    /// seconds; an arm that is neither cached arm ends the coroutine at once.
    /// </summary>
    IEnumerator PunchAnimation(Transform arm)
    {
        Quaternion startRotation = arm == leftArm ? leftArmRest : rightArmRest;
        Quaternion punchRotation;

        if (arm == leftArm)
        {
            punchRotation = Quaternion.Euler(0, 0, -90);
        }
        else if (arm == rightArm)
        {
            punchRotation = Quaternion.Euler(0, 0, 90);
        }
        else
        {
            yield break;
        }

        float duration = 0.2f;
        float time = 0f;

        while (time < duration)
        {
            time += Time.deltaTime;
            // time / duration passes 1 on the last frame and Slerp clamps it, so each phase ends
            // exactly on its target; at 60 fps a phase takes about 12 frames.
            arm.localRotation = Quaternion.Slerp(startRotation, punchRotation, time / duration);
            yield return null;
        }

        time = 0f;

        while (time < duration)
        {
            time += Time.deltaTime;
            arm.localRotation = Quaternion.Slerp(punchRotation, startRotation, time / duration);
            yield return null;
        }
    }

    /// <summary>
    /// Writes the slot through ref, then parents the weapon to the hand with zero local position
    /// and identity local rotation so it sits at the hand's origin.
    /// </summary>
    void AttachWeaponToHand(GameObject weapon, Transform hand, ref GameObject handWeapon)
    {
        handWeapon = weapon;
        weapon.transform.SetParent(hand);
        weapon.transform.localPosition = Vector3.zero;
        weapon.transform.localRotation = Quaternion.identity;

        // เปลี่ยน Tag ใหม่หลังจากจับได้
        weapon.tag = isPlayer1 ? "Player1Weapon" : "Player2Weapon";

        // ปิด Collider และเช็ค null เพื่อป้องกัน Error
        Collider weaponCollider = weapon.GetComponent<Collider>();
        if (weaponCollider != null)
        {
            // With the trigger off the weapon makes real contacts, so hitting the other bubble
            // raises that bubble's OnCollisionEnter instead of trigger events.
            weaponCollider.isTrigger = false;  // ให้อาวุธสามารถฆ่าคนได้
        }
    }

    /// <summary>
    /// Checked in order: an opposing weapon's tag kills the target tagged with this bubble's player
    /// number; otherwise a collider tagged "Weapon" that is not under this bubble's hands is
    /// stolen.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        // ถ้าผู้เล่น 1 ถูกอาวุธของผู้เล่น 2 ชน
        if (isPlayer1 && collision.collider.CompareTag("Player2Weapon"))
        {
            KillPlayer(collision.collider.gameObject, "Player1");
        }
        // ถ้าผู้เล่น 2 ถูกอาวุธของผู้เล่น 1 ชน
        else if (!isPlayer1 && collision.collider.CompareTag("Player1Weapon"))
        {
            KillPlayer(collision.collider.gameObject, "Player2");
        }
        // ถ้าอาวุธของฝ่ายตรงข้ามถูกหยิบ หรืออาวุธยังไม่มีเจ้าของ
        else if (collision.collider.CompareTag("Weapon") &&
                 !collision.collider.transform.IsChildOf(leftHand) &&
                 !collision.collider.transform.IsChildOf(rightHand))
        {
            StealWeapon(collision.collider.gameObject);
        }
    }

    /// <summary>
    /// Looks the victim up by tag, not by the object that was hit, so the first object found with
    /// that tag is the one destroyed; the sword sound plays even when none is found.
    /// </summary>
    void KillPlayer(GameObject weapon, string targetPlayerTag)
    {
        GameObject target = GameObject.FindGameObjectWithTag(targetPlayerTag);

        audioSource.PlayOneShot(swordSound);

        if (target != null)
        {
            Debug.Log("Found target: " + target.name);  // ดูว่ามันหาเป้าหมายเจอหรือไม่
            ShowEffectAtTarget(target);  // แสดงเอฟเฟกต์
            // Destroying the root removes the victim's whole hierarchy.
            Destroy(target.transform.root.gameObject);  // ลบเป้าหมาย

            // ตรวจสอบว่า player 1 หรือ 2 ตาย และอัปเดตคะแนน
            bool isPlayer1Killed = (targetPlayerTag == "Player1");
            // For targetPlayerTag "Player2", isPlayer1Killed is false, so AddScore(true) credits
            // player 1.
            GameManager.Instance.AddScore(!isPlayer1Killed);  // ถ้า Player1 ตาย -> +1 ให้ Player2

            Debug.Log(targetPlayerTag + " ถูกฆ่า!");
        }
        else
        {
            Debug.LogWarning("No target found with tag: " + targetPlayerTag);  // ถ้าหาผู้เล่นไม่เจอ
        }
    }

    void ShowEffectAtTarget(GameObject target)
    {
        if (deathEffectPrefab != null)
        {
            GameObject effect = Instantiate(deathEffectPrefab, target.transform.position, Quaternion.identity);
            Destroy(effect, 2f); // ลบเอฟเฟกต์หลัง 2 วินาที
        }
        else
        {
            Debug.LogWarning("ไม่พบ Death Effect Prefab!");
        }
    }

    /// <summary>
    /// Frees this bubble's own slot first if the weapon already hangs from one of its hands, then
    /// passes the weapon to PickupWeapon.
    /// </summary>
    void StealWeapon(GameObject weapon)
    {
        // ดรอป weapon ออกไป หลังจากนั้น pickup
        // ทางเราต้อง ดรอป Weapon ของเราเอง ไม่งั้นเราจะได้อาวุธ 3 ชิ้น
        if (weapon.transform.IsChildOf(leftHand))
        {
            RemoveWeapon(ref leftWeapon);
        }
        else if (weapon.transform.IsChildOf(rightHand))
        {
            RemoveWeapon(ref rightWeapon);
        }

        PickupWeapon(weapon);
        Debug.Log("แย่งอาวุธสำเร็จ!");
    }

    // หยิบอาวุธได้ ทำงานแล้ว
    public void PickupWeapon(GameObject weapon)
    {
        // Guns start firing when a hand is free to take them, just before being attached.
        Gun gun = weapon.GetComponent<Gun>();
        if (gun != null && (leftWeapon == null || rightWeapon == null))
        {
            gun.StartFiring(); // ให้ปืนเริ่มยิง
        }

        if (leftWeapon == null && rightWeapon == null)
        {
            // Random.value is uniform in [0, 1], so an empty-handed bubble picks either hand half
            // of the time.
            if (Random.value < 0.5f)
            {
                AttachWeaponToHand(weapon, leftHand, ref leftWeapon);
            }
            else
            {
                AttachWeaponToHand(weapon, rightHand, ref rightWeapon);
            }
        }
        else
        {
            // With both hands full the weapon is left where it is.
            if (leftWeapon == null)
            {
                // With one hand full the free hand takes the weapon, left checked first.
                AttachWeaponToHand(weapon, leftHand, ref leftWeapon);
            }
            else if (rightWeapon == null)
            {
                AttachWeaponToHand(weapon, rightHand, ref rightWeapon);
            }
        }
    }

    /// <summary>
    /// X for player 1 or Quote for player 2 drops one weapon per press.
    /// </summary>
    void HandleDrop()
    {
        if (isPlayer1 && Input.GetKeyDown(KeyCode.X))
        {
            DropWeapon();
        }
        else if (!isPlayer1 && Input.GetKeyDown(KeyCode.Quote))
        {
            DropWeapon();
        }
    }

    // ดรอป Weapon ออกไปได้ ทำงานแล้ว
    void DropWeapon()
    {
        // The left-hand weapon is dropped before the right one.
        if (leftWeapon != null)
        {
            RemoveWeapon(ref leftWeapon);
        }
        else if (rightWeapon != null)
        {
            RemoveWeapon(ref rightWeapon);
        }
    }

    // ใช้สำหรับการดรอป Weapon ของเราเอง ทำงานแล้ว
    void RemoveWeapon(ref GameObject handWeapon)
    {
        // An empty slot makes this a no-op.
        if (handWeapon != null)
        {
            Collider weaponCollider = handWeapon.GetComponent<Collider>();
            if (weaponCollider != null)
            {
                // Back to a trigger, undoing the solid collider that AttachWeaponToHand set.
                weaponCollider.isTrigger = true;
            }

            // The tag goes back to "Weapon" so OnTriggerEnter picks the dropped weapon up again.
            handWeapon.tag = "Weapon";
            // Unparenting leaves the weapon at its current world position; clearing the ref frees
            // the hand slot for PickupWeapon.
            handWeapon.transform.SetParent(null);
            handWeapon = null;
        }
    }

    /// <summary>
    /// Only "Weapon"-tagged colliders count; one whose bounds overlap either hand's collider goes
    /// through StealWeapon, and any other goes through PickupWeapon.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Weapon"))
        {
            if (IsHandCollider(other.gameObject, leftHand) || IsHandCollider(other.gameObject, rightHand))
            {
                StealWeapon(other.gameObject);
            }
            else
            {
                PickupWeapon(other.gameObject);
            }
        }
    }

    bool IsHandCollider(GameObject weapon, Transform hand)
    {
        // Compares world-space axis-aligned boxes, so it can report overlap for shapes that do not
        // touch; both the weapon and the hand need a Collider, or reading bounds on the missing
        // one throws.
        return weapon.GetComponent<Collider>().bounds.Intersects(hand.GetComponent<Collider>().bounds);
    }
}
