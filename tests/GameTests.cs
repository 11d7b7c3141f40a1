/*
 * Drives the example's GameScene as its command loop would, through clicks, held axes, touches and
 * crossings, and checks what the game scripts leave in the scene's public fields, the player's
 * Animator floats and the prefs file. Each test gets a fresh scene from the constructor, and some
 * build a second GameScene, whose CreateScene call hides the first scene's objects from Find and
 * Camera.main. Most waits are whole seconds, which come to whole numbers of 1/64 frames that add
 * up exactly, so the round clock is compared with no tolerance while positions reached through a
 * square root are compared to a few decimals. AssertGameOver holds the checks shared by both
 * endings.
 */
using System;
using System.Linq;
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
        // Prefs are deleted before the scene is built, because its start screen text is filled in
        // while it is built; with no file it reads None.
        PlayerPrefs.DeleteAll();
        scene = new GameScene();
    }

    private Vector3 Camera => scene.cameraController.transform.position;

    // The game-over screen is up, the round's score is saved, and the round is reset and stopped: a frame later
    // the player and the camera still stand at the centre of area 1.
    private void AssertGameOver(bool won, string time, string score)
    {
        Assert.True(scene.gameDonePanel.activeSelf);
        Assert.Equal(won, scene.won.enabled);
        Assert.Equal(!won, scene.lost.enabled);
        Assert.Equal(time, scene.time.text);
        Assert.Equal(score, scene.score.text);
        Assert.Equal(score, "" + PlayerPrefs.GetInt(Constants.PREFS_HIGH_SCORE_NAME, 0));
        scene.Frames(GameScene.FRAME_TIME);
        Assert.Equal(new Vector3(0, 0, -10), Camera);
        Assert.False(PlayerController.gameInProgress);
        Assert.Equal(new Vector3(0, 0, 0), scene.player.transform.position);
        Assert.Equal(0, scene.playerController.score);
        Assert.Equal(0, scene.playerController.timeSecs);
        Assert.All(scene.letters, letter => Assert.True(letter.activeSelf));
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

    [Fact]
    public void ArrowKeysMoveThePlayerOnlyInARound()
    {
        scene.Move(1, 1, 1);
        Assert.Equal(new Vector3(0, 0, 0), scene.player.transform.position);
        Assert.Equal(0, scene.playerController.timeSecs);

        scene.Click(scene.play);
        scene.Move(1, 1, 2);
        Animator animator = scene.player.GetComponent<Animator>();
        // Speed 5 along the unit diagonal gives 5/√2, about 3.5355, on each axis; after 2 seconds
        // held that is about 7.0711, and the idle second that follows leaves it there.
        float diagonal = 5 / MathF.Sqrt(2);
        Assert.Equal(diagonal, animator.GetFloat("moveX"), 4);
        Assert.Equal(diagonal, animator.GetFloat("moveY"), 4);
        scene.Frames(1);
        Assert.Equal(2 * diagonal, scene.player.transform.position.x, 4);
        Assert.Equal(2 * diagonal, scene.player.transform.position.y, 4);
        // The clock counts the whole round, held or idle: 2 + 1 = 3 seconds, exact because 192
        // frames of 1/64 add up without rounding.
        Assert.Equal(3, scene.playerController.timeSecs);
        // With the keys let go moveX is 0, while lastMoveX and lastMoveY keep the last direction
        // held, (1, 1) here and (0, -1) after moving down.
        Assert.Equal(0, animator.GetFloat("moveX"));
        Assert.Equal(1, animator.GetFloat("lastMoveX"));
        Assert.Equal(1, animator.GetFloat("lastMoveY"));

        scene.Move(0, -1, 1);
        Assert.Equal(0, animator.GetFloat("lastMoveX"));
        Assert.Equal(-1, animator.GetFloat("lastMoveY"));
    }

    [Fact]
    public void CameraFollowsByItsSmoothingWithinTheAreaBounds()
    {
        scene.Click(scene.play);
        scene.Move(1, 0, GameScene.FRAME_TIME);
        // In one frame the player moves 5/64 = 0.078125, and the camera is expected to close a
        // tenth of that gap, 0.0078125.
        Assert.Equal(0.1f * 5 * GameScene.FRAME_TIME, Camera.x, 5);

        // Six seconds on the diagonal take the player to about 21 on each axis, beyond area 1's
        // maximum of (11, 7), so the camera should rest on that corner.
        scene.Move(1, 1, 6);
        Assert.Equal(11, Camera.x, 3);
        Assert.Equal(7, Camera.y, 3);
        Assert.Equal(-10, Camera.z);
    }

    [Fact]
    public void CrossingATransitionSwapsTheBoundsAndMovesThePlayer()
    {
        scene.Click(scene.play);
        scene.Move(1, 0, 1);
        // After one second right the player stands at x 5; crossing transition 1 adds its offset
        // of 4, giving 9, and switches to area 2's bounds.
        scene.Cross(1);
        Assert.Equal(new Vector2(31, -7), scene.cameraController.minPosition);
        Assert.Equal(new Vector2(35, 11), scene.cameraController.maxPosition);
        Assert.Equal(9, scene.player.transform.position.x, 4);

        GameObject letter = scene.letters[0];
        Vector3 letterPosition = letter.transform.position;
        scene.transitions[2].gameObject.SendMessage("OnTriggerEnter2D", letter.GetComponent<Collider2D>());
        Assert.Equal(new Vector2(31, -7), scene.cameraController.minPosition);
        Assert.Equal(letterPosition, letter.transform.position);
    }

    [Fact]
    public void LettersSpellAWordAtDistinctPositionsInTheThreeAreas()
    {
        LetterController controller = scene.letterController;
        for (int round = 0; round < 20; round++) {
            controller.initialize();
            Assert.Contains(controller.word, controller.WORDS);
            // Spots are taken 5 to the left of each letter's x; countIn reads a table as x, y
            // pairs, {a, b, c, d} holding (a, b) and (c, d), and counts the spots equal to any of
            // them.
            var spots = scene.letters.Select(letter => (letter.transform.position.x - 5, letter.transform.position.y)).ToList();
            Func<float[], int> countIn = table => spots.Count(spot => Enumerable.Range(0, table.Length / 2)
                .Any(pair => table[2 * pair] == spot.Item1 && table[2 * pair + 1] == spot.Item2));
            Assert.Equal(2, countIn(controller.LETTER_POSITIONS_AREA1));
            Assert.Equal(1, countIn(controller.LETTER_POSITIONS_AREA2));
            Assert.Equal(2, countIn(controller.LETTER_POSITIONS_AREA3));
            Assert.Equal(5, spots.Distinct().Count());
            for (int i = 0; i < 5; i++) {
                Assert.Equal("" + controller.word[i], scene.letters[i].GetComponent<SpriteRenderer>().sprite.name);
            }
        }
    }

    [Fact]
    public void FindingTheFifthLetterWinsWithTheTimeBonus()
    {
        scene.Click(scene.play);
        for (int n = 1; n <= 4; n++) {
            // The second touch of each letter reaches a hidden one, which Touch skips, so the
            // score rises by exactly one per letter.
            scene.Touch(n);
            scene.Touch(n);
            Assert.Equal(n, scene.playerController.score);
            Assert.False(scene.letters[n - 1].activeSelf);
        }
        // 37 seconds held gives 2368 frames and a clock of exactly 37, the time the won screen
        // reports.
        scene.Move(1, 0, 37);
        scene.Touch(5);
        AssertGameOver(true, "37 s", "14300");
    }

    [Fact]
    public void TimeUpLosesWithTheLettersFound()
    {
        scene.Click(scene.play);
        scene.Touch(1);
        scene.Touch(2);
        scene.Cross(1);
        // 179 seconds idle leave the round running; the next second of moving ends it as lost,
        // with an empty time text and the 2 letters found as the score.
        scene.Frames(179);
        Assert.False(scene.gameDonePanel.activeSelf);
        scene.Move(1, 0, 1);
        AssertGameOver(false, "", "2");
    }

    [Fact]
    public void RestartReturnsToTheStartScreenForANewRound()
    {
        scene.Click(scene.play);
        for (int n = 1; n <= 5; n++) {
            scene.Touch(n);
        }
        // This click does nothing: the start panel holding Play is hidden while the game-over
        // panel is up.
        scene.Click(scene.play);
        Assert.False(PlayerController.gameInProgress);

        scene.Click(scene.restart);
        Assert.False(scene.gameDonePanel.activeSelf);
        Assert.True(scene.startPanel.activeSelf);
        scene.Click(scene.play);
        scene.Touch(1);
        Assert.Equal(1, scene.playerController.score);
        Assert.True(PlayerController.gameInProgress);
    }

    [Fact]
    public void ClosingTheAppSavesTheScoreAndKeepsTheHighest()
    {
        scene.Click(scene.play);
        for (int n = 1; n <= 3; n++) {
            scene.Touch(n);
        }
        scene.Command("quit");
        Assert.Equal(3, PlayerPrefs.GetInt(Constants.PREFS_SCORE_NAME, 0));

        GameScene next = new GameScene();
        Assert.Equal("High Score:  3", next.highScore.text);
        next.Click(next.play);
        next.Touch(1);
        next.Quit();
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.PREFS_SCORE_NAME, 0));
        Assert.Equal(3, PlayerPrefs.GetInt(Constants.PREFS_HIGH_SCORE_NAME, 0));
    }
}
