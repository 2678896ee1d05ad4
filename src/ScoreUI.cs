/*
 * Copies both scores from the GameManager singleton into two TextMeshPro labels every frame,
 * leaving them unchanged while no GameManager exists.
 */
using UnityEngine;
using TMPro; // เปลี่ยนจาก UnityEngine.UI เป็น TMPro

public class ScoreUI : MonoBehaviour
{
    public TMP_Text player1ScoreText; // เปลี่ยน Text เป็น TMP_Text
    public TMP_Text player2ScoreText;

    void Update()
    {
        if (GameManager.Instance != null)
        {
            player1ScoreText.text = "Player 1: " + GameManager.Instance.player1Score;
            player2ScoreText.text = "Player 2: " + GameManager.Instance.player2Score;
        }
    }
}
