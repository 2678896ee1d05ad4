/*
 * Keeps the two scores in a singleton that survives scene loads. AddScore bumps a score, then
 * either loads GameOverScene once someone reaches winScore or starts a delayed move to the next
 * entry of scenes. KillPlayer, called from the kill zone and the health script, scores, destroys
 * the victim and runs slow motion before asking for the same delayed move. The isLoadingScene flag
 * and a snapshot of currentSceneIndex keep overlapping requests from loading more than one scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later copy destroys itself.
    /// </summary>
    public static GameManager Instance;

    public int player1Score = 0;
    public int player2Score = 0;
    public int winScore = 3;            // จำนวนคะแนนที่ต้องการให้ชนะ
    public float delayBeforeNextScene = 3f;  // ระยะเวลาเตรียมก่อนเปลี่ยนฉาก
    public float slowMotionDuration = 2f;    // ระยะเวลา slow motion
    public float slowMotionScale = 0.3f;     // ความช้า (0.3 = 30% ของความเร็วปกติ)

    /// <summary>
    /// Set after a KillPlayer kill, so further calls are ignored until LoadNextScene clears it.
    /// </summary>
    private bool isRoundOver = false;       // เช็คหน้าการฆ่าจบแล้ว
    private bool isLoadingScene = false;    // เช็คไม่ให้เปลี่ยนฉากซ้ำหลายครั้ง

    public string[] scenes; // อาเรย์สำหรับเก็บชื่อของ scenes ที่ต้องการสลับ
    /// <summary>
    /// LoadNextScene advances before loading, so the first load goes to scenes[1].
    /// </summary>
    private int currentSceneIndex = 0; // ดัชนีปัจจุบันของ scene ที่กำลังแสดงอยู่

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject); // ไม่ให้ถูกทำลายเมื่อเปลี่ยนฉาก
        }
        else
        {
            // The copy that arrives with a reloaded scene is destroyed, leaving the existing
            // scores in place.
            Destroy(gameObject);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.J))
        {
            Debug.Log("Navigating to Menu1...");
            SceneManager.LoadScene("Menu1");
        }
        if (Input.GetKeyDown(KeyCode.K))
        {
            Debug.Log("Adding score for Player1 and loading next scene...");
            AddScore(true); // เพิ่มคะแนนให้ Player1
            // AddScore has already scheduled a delayed load; this immediate load changes
            // currentSceneIndex, so the delayed one finds its snapshot stale and skips.
            LoadNextScene(); // โหลดฉากถัดไป
        }
        // ระบบ Rollback สำหรับเทส
        if (Input.GetKeyDown(KeyCode.N)) // กด N เพื่อรีเซ็ตฉากปัจจุบัน
        {
            Debug.Log("Reloading the current scene...");
            SceneManager.LoadScene(SceneManager.GetActiveScene().name); // รีเซ็ตฉากปัจจุบัน
        }

    }


    // เพิ่มคะแนน และตรวจสอบว่าใครชนะ
    public void AddScore(bool isPlayer1)
    {
        if (isPlayer1)
        {
            player1Score++;
            Debug.Log("Player 1 Score: " + player1Score);
        }
        else
        {
            player2Score++;
            Debug.Log("Player 2 Score: " + player2Score);
        }

        CheckForGameWin();
    }

    // ตรวจสอบชัยชนะ
    void CheckForGameWin()
    {
        // Player 1 is checked first, though only one score changes per call.
        if (player1Score >= winScore)
        {
            Debug.Log("Player 1 Wins the Game!");
            EndGame();
        }
        else if (player2Score >= winScore)
        {
            Debug.Log("Player 2 Wins the Game!");
            EndGame();
        }
        else
        {
            // ถ้ายังไม่ชนะ ให้ไปฉากใหม่เมื่อมีคน Kill 1 ครั้ง
            StartCoroutine(DelayBeforeNextScene());
        }
    }

    IEnumerator DelayBeforeNextScene()
    {
        // A second request while one is waiting ends here, so at most one delayed load is pending.
        if (isLoadingScene) yield break;  // ถ้ากำลังเปลี่ยนฉาก ให้หยุด
        isLoadingScene = true;

        Debug.Log("Waiting before loading the next scene...");
        int sceneIndex = currentSceneIndex;
        // WaitForSeconds uses scaled time, so during slow motion the wait stretches.
        yield return new WaitForSeconds(delayBeforeNextScene);  // รอก่อนเปลี่ยนฉาก

        // Skipped when a scene was loaded or the game was won during the wait.
        if (sceneIndex == currentSceneIndex && player1Score < winScore && player2Score < winScore)
        {
            LoadNextScene();
        }
        isLoadingScene = false;
    }

    // โหลดฉากถัดไป
    void LoadNextScene()
    {
        // Wraps to the start: with three scenes, index 2 becomes 0. scenes must be non-empty,
        // since integer modulo by zero throws.
        currentSceneIndex = (currentSceneIndex + 1) % scenes.Length; // วนลูปเพื่อกลับไปที่ฉากแรกหากถึงฉากสุดท้าย
        isRoundOver = false;  // รีเซ็ตสถานะเพื่อให้สามารถเริ่มฉากใหม่ได้
        SceneManager.LoadScene(scenes[currentSceneIndex]); // โหลดฉากถัดไปตามลำดับ
    }

    // จบเกมและแสดงหน้า Game Over
    void EndGame()
    {
        Debug.Log("Game Over!");
        SceneManager.LoadScene("GameOverScene");  // หน้าจบเกม
    }

    // ฟังก์ชันสำหรับการฆ่าผู้เล่น
    public void KillPlayer(string playerTag)
    {
        if (isRoundOver) return;  // ถ้ารอบนี้จบไปแล้วให้หยุด

        GameObject target = GameObject.FindGameObjectWithTag(playerTag);
        if (target != null)
        {
            Debug.Log(playerTag + " ถูกฆ่าใน Kill Zone!");

            // เพิ่มคะแนนให้ผู้ชนะ
            if (playerTag == "Player1")
            {
                AddScore(false);  // ให้ Player2 ได้คะแนน
            }
            else if (playerTag == "Player2")
            {
                AddScore(true);   // ให้ Player1 ได้คะแนน
            }

            // ทำลายผู้เล่น
            Destroy(target.transform.root.gameObject);

            // ทำ slow motion ก่อนเปลี่ยนฉาก
            StartCoroutine(SlowMotionAndTransition());

            isRoundOver = true;  // ตั้งสถานะให้รอบนี้จบแล้ว
        }
    }

    IEnumerator SlowMotionAndTransition()
    {
        // ลดความเร็วของเกม
        Time.timeScale = slowMotionScale;
        // fixedDeltaTime is scaled with timeScale so physics still steps as often per rendered
        // frame, e.g. 0.02 becomes 0.006 at scale 0.3; the division below restores it.
        Time.fixedDeltaTime *= slowMotionScale;

        Debug.Log("Slow motion started...");

        // รอตามระยะเวลาที่กำหนด
        yield return new WaitForSecondsRealtime(slowMotionDuration); // ใช้ RealtimeSeconds เพื่อให้ไม่โดน slow motion ลากเวลา

        // ฟื้นความเร็วของเกม
        Time.timeScale = 1f;
        Time.fixedDeltaTime /= slowMotionScale;

        // With the default timings, the wait AddScore started (3 scaled seconds, only 0.6 of which
        // pass during 2 real seconds at scale 0.3) is still pending here, so the request below
        // exits at once.
        Debug.Log("Slow motion ended, transitioning to next scene...");

        // ไปฉากใหม่หลังจบ slow motion
        StartCoroutine(DelayBeforeNextScene());
    }
}
