/*
 * Shows the end-of-round panel. Init picks the won or lost background, fills in the time and score
 * texts, and hooks up the restart button, which swaps back to the start panel. The panel is hidden
 * at Start, so it only appears once Init runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverController : MonoBehaviour
{
    [SerializeField]
    private Text textTime;
    [SerializeField]
    private Text textScore;
    [SerializeField]
    private Button buttonRestart;
    [SerializeField]
    private Image backgroundWon;
    [SerializeField]
    private Image backgroundLost;
    public GameObject panelGameDone;
    public GameObject panelGameStart;

    // Start is called before the first frame update
    void Start()
    {
        // Hide the Canvas on load
        panelGameDone.SetActive(false);
    }

    public void Init(bool won, int timePlayed, int playerScore) {
        if(won) {
            backgroundWon.enabled = true;
            backgroundLost.enabled = false;
            textTime.text = timePlayed + " s";
            textScore.text = "" + playerScore;
        } else {
            backgroundLost.enabled = true;
            backgroundWon.enabled = false;
            // Lost rounds leave the time text blank, so only the score is shown.
            textTime.text = "";
            textScore.text = "" + playerScore;
        }
        buttonRestart.onClick.AddListener(delegate {
            returnToMenu();
        });
        panelGameDone.SetActive(true);
    }

    private void returnToMenu() {
        panelGameDone.SetActive(false);
        panelGameStart.SetActive(true);
    }
}
