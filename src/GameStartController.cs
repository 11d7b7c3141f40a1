/*
 * Shows the saved high score on the start panel and begins a round when Play is pressed, by hiding
 * the panel and setting the static gameInProgress flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameStartController : MonoBehaviour
{
    [SerializeField]
    private Text textHighScore;
    [SerializeField]
    private Button buttonPlay;
    public GameObject panelGameStart;

    // Start is called before the first frame update
    void Start()
    {
        int highScore = PlayerPrefs.GetInt(Constants.PREFS_HIGH_SCORE_NAME, 0);
        // A stored 0, or no saved key at all, is shown as None.
        if (highScore > 0) {
            textHighScore.text = "High Score:  " + highScore;
        } else {
            textHighScore.text = "High Score:  None";
        }

        buttonPlay.onClick.AddListener(delegate {
            // Hide the Canvas
            panelGameStart.SetActive(false);
            PlayerController.gameInProgress = true;
        });

        panelGameStart.SetActive(true);
    }
}
