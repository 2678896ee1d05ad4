/*
 * Checks round flow through the Play and Engine helpers: a point loads the next arena after a
 * delay and wraps around, a winning score ends the game, debug keys act, score texts update and
 * the kill zone scores in slow motion. Each test opens MapTruck, advances with Play.Run and
 * asserts on the active scene and the shared GameManager.Instance, which must outlive scene loads.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RoundTests
{
    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void APointLoadsTheNextArenaAfterTheDelayCyclingBackAndTheWinnerEndsTheGame()
    {
        Play.Open("MapTruck");
        GameManager rounds = GameManager.Instance;
        rounds.AddScore(true);
        // 170 runs keep MapTruck and 20 more reach MapFan, so the delay ends between 170 and 190.
        Play.Run(170);
        Assert.Equal("MapTruck", Scene);
        Play.Run(20);
        Assert.Equal("MapFan", Scene);
        Play.Run(1);
        Assert.Same(rounds, GameManager.Instance);
        // Exactly one GameManager exists after the load.
        Assert.Single(Engine.Objects(), o => o.GetComponent<GameManager>() != null);

        // With the index set to 3, the next load wraps back to MapTruck.
        Play.Set(rounds, "currentSceneIndex", 3);
        rounds.AddScore(false);
        Play.Run(190);
        Assert.Equal("MapTruck", Scene);

        // The earlier AddScore(false) left that side on 1, so this call reaches winScore 2.
        rounds.winScore = 2;
        rounds.AddScore(false);
        Play.Run(2);
        Assert.Equal("GameOverScene", Scene);
    }

    [Fact]
    public void DebugKeysReloadScoreAndGoToTheMenu()
    {
        Play.Open("MapTruck");
        GameObject first = Play.Find("Player1");
        Play.Run(1, KeyCode.N);
        // Comparing with == uses Unity's destroyed-object check, which Assert.Null would miss.
        Assert.True(first == null);
        Assert.NotNull(Play.Find("Player1"));

        Play.Run(1, KeyCode.K);
        Assert.Equal(1, GameManager.Instance.player1Score);
        Assert.Equal("MapFan", Scene);

        Play.Run(1, KeyCode.J);
        Assert.Equal("Menu1", Scene);
    }

    [Fact]
    public void ScoreTextsFollowTheScores()
    {
        Play.Open("MapTruck");
        GameManager.Instance.player2Score = 2;
        Play.Run(1);
        ScoreUI ui = Play.Get<ScoreUI>("ScoreUI");
        Assert.Equal("Player 1: 0", ui.player1ScoreText.text);
        Assert.Equal("Player 2: 2", ui.player2ScoreText.text);
    }

    [Fact]
    public void TheKillZoneKnocksOutAndScoresForTheOtherPlayerInSlowMotion()
    {
        Play.Open("MapTruck");
        Play.Find("Player2").transform.position = new Vector3(0, -6, 0);
        Play.Run(1);
        Assert.Equal(1, GameManager.Instance.player1Score);
        Assert.Null(Play.Find("Player2"));
        // The slow motion holds timeScale at 0.3 until 121 more runs restore 1.
        Assert.Equal(0.3f, Time.timeScale);
        Play.Run(121);
        Assert.Equal(1f, Time.timeScale);
        Play.Run(300);
        Assert.Equal("MapFan", Scene);

        // While the round is over a second knock-out does not count.
        Play.Open("MapTruck");
        GameManager.Instance.KillPlayer("Player2");
        GameManager.Instance.KillPlayer("Player1");
        Assert.Equal(0, GameManager.Instance.player2Score);

        // The winning knock-out stays on the Game Over screen after the slow motion.
        Play.Open("MapTruck");
        GameManager.Instance.player1Score = 2;
        GameManager.Instance.KillPlayer("Player2");
        Play.Run(420);
        Assert.Equal("GameOverScene", Scene);
    }
}
