using UnityEngine;
using Xunit;

// The scripts hold static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the example's scene afresh, with empty prefs, and drives it as the example does.
public class GameTests
{
    private readonly GameScene scene;

    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        scene = new GameScene();
    }

    [Fact]
    public void StartScreenShowsTheHighScoreAndPlayStartsTheRound()
    {
        Assert.Equal("High Score:  None", scene.highScore.text);
        PlayerPrefs.SetInt(Constants.PREFS_HIGH_SCORE_NAME, 7);
        GameScene stored = new GameScene();
        Assert.Equal("High Score:  7", stored.highScore.text);
        stored.Command("play");
        Assert.False(stored.startPanel.activeSelf);
        Assert.True(PlayerController.gameInProgress);
    }
}
