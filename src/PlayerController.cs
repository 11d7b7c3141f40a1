using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    private Rigidbody2D myRB;
    private Animator myAnim;
    [SerializeField]
    private float speed;
    public int score = 0;
    public float timeSecs = 0;
    private string[] letterTags;
    public static bool gameInProgress = false;
    private int scoreGoal;
    private CameraController cam;
    private Vector2 camMinPosition, camMaxPosition;
    public LetterController letterController;
    public Canvas canvasGameDone;

    // Start is called before the first frame update
    void Start()
    {
        myRB = GetComponent<Rigidbody2D>();
        myAnim = GetComponent<Animator>();
        // The camera starts with the bounds of the area where each round starts.
        cam = Camera.main.GetComponent<CameraController>();
        camMinPosition = cam.minPosition;
        camMaxPosition = cam.maxPosition;
        initialize();
    }

    private void initialize() {
        // This also stops the game, so Play has to be pressed again after every round.
        gameInProgress = false;
        letterTags = new string[0];
        score = 0;
        timeSecs = 0;

        // Start the player in the center of the world
        Camera.main.transform.position = new Vector3(0, 0, Camera.main.transform.position.z);
        cam.minPosition = camMinPosition;
        cam.maxPosition = camMaxPosition;
        transform.position = new Vector3(0, 0, transform.position.z);
        myRB.velocity = new Vector2(0, 0);
    }

    // Update is called once per frame
    void Update()
    {   
        // While no round is running, the player stays still and the timer does not advance.
        if (!gameInProgress) {
        } else {
            // Logic for moving the player based on input
            myRB.velocity = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical")).normalized * speed;
            myAnim.SetFloat("moveX", myRB.velocity.x);
            myAnim.SetFloat("moveY", myRB.velocity.y);

            // Logic for storing last move for spawning purposes
            if (Input.GetAxisRaw("Horizontal") == 1.0f || Input.GetAxisRaw("Horizontal") == -1.0f
                || Input.GetAxisRaw("Vertical") == 1.0f || Input.GetAxisRaw("Vertical") == -1.0f) {
                myAnim.SetFloat("lastMoveX", Input.GetAxisRaw("Horizontal"));
                myAnim.SetFloat("lastMoveY", Input.GetAxisRaw("Vertical"));
            }

            // Logic for end game based on time remaining
            timeSecs += Time.deltaTime;

            // Once the limit is hit, the game resets and both the letters and the player are
            // reinitialised before the loss screen appears.
            if (timeSecs >= Constants.TIME_LIMIT) {
                // Captured before initialize zeroes score and timeSecs.
                int finalScore = score;
                int roundedTimePlayed = (int)Math.Round(timeSecs);
                Debug.Log("Time's Up!  Found " + finalScore + " Letters.  Better Luck Next Time!");
                // Saved now, as initialize resets the score.
                OnDisable();
                initialize();
                letterController.initialize();
                GameOverController gameover = canvasGameDone.GetComponent<GameOverController>();
                gameover.Init(false, roundedTimePlayed, finalScore);
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D other) {
        // If we hit a letter, update tracking and destroy the letter sprite
        if (letterTags.Length == 0 && other.gameObject.tag.Contains("Letter")) {
            LetterController letterController = other.gameObject.GetComponentInParent(typeof(LetterController)) as LetterController;
            letterTags = (String[])letterController.LETTER_TAGS.Clone();
            scoreGoal = letterTags.Length;
        }
            
        // Cycle through the looking for any in our letterTags array and make it not visible if we find it
        int count = 0;
        foreach(string letterTag in letterTags) {
            if (other.gameObject.tag == letterTag) {
                Debug.Log ("Found " + letterTag + "!");
                score ++;
                // Hiding the letter stops it from colliding and scoring a second time.
                other.gameObject.SetActive(false);

                // If score is at goal, you win!
                if (scoreGoal <= score) {
                    // Captured before initialize zeroes score and timeSecs.
                    int finalScore = score;
                    // The bonus is 100 points per whole second left. For example, 42.6 seconds
                    // left rounds to 43 and gives 4300.
                    int timeBonus = Constants.TIME_SCORE_VALUE * (int)Math.Round(Constants.TIME_LIMIT - timeSecs);
                    int roundedTimePlayed = (int)Math.Round(timeSecs);
                    Debug.Log ("You Win!  Found all " + finalScore + " Letters with a Score of " + timeBonus);
                    // A won round scores its time bonus, saved now, as initialize resets the score.
                    score = timeBonus;
                    OnDisable();
                    initialize();
                    letterController.initialize();
                    GameOverController gameover = canvasGameDone.GetComponent<GameOverController>();
                    gameover.Init(true, roundedTimePlayed, timeBonus);
                } else {
                    // Wait for more letters to be found
                }
            }
            count ++;
        }
    }

    // Called when app exits or when script gets disabled
    private void OnDisable() {
        // Won and lost rounds save their score as they end, so this saves whatever count is in
        // progress when the object is disabled.
        PlayerPrefs.SetInt(Constants.PREFS_SCORE_NAME, score);
        int prefsHighScore = PlayerPrefs.GetInt(Constants.PREFS_HIGH_SCORE_NAME, 0);
        if (score > prefsHighScore) {
            PlayerPrefs.SetInt(Constants.PREFS_HIGH_SCORE_NAME, score);
        }
    }
}
