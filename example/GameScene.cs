// Plays the Unity engine's part for the game in src/: builds the objects that the game's scene would hold,
// sets their inspector fields as the editor's loader would, sends the scripts the engine's messages frame by
// frame, and as a console program takes typed commands, one a line, as the keyboard and mouse.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Objects made through Make are kept in creation order, and Send and the physics step walk them in
/// that order: the main camera first, then the player, the letters, the two canvases with their
/// children and the four transitions.
/// </summary>
public class GameScene
{
    // Frames of a fixed time that adds up exactly.
    public const float FRAME_TIME = 1f / 64;
    /// <summary>
    /// Printed once by Main at the start and by Command for any line it does not accept.
    /// </summary>
    public const string USAGE = "Commands: play | restart | move H V SECONDS (H and V: -1, 0 or 1) | wait SECONDS"
        + " | touch LETTER (1 to 5) | cross TRANSITION (1 to 4) | quit";
    // The camera's bounds (min, max) in areas 1, 2 and 3, around LetterController's positions.
    private static readonly Vector2[][] AREA_BOUNDS = {
        new[] {new Vector2(-11, -3), new Vector2(11, 7)}, new[] {new Vector2(31, -7), new Vector2(35, 11)},
        new[] {new Vector2(-11, -23), new Vector2(11, -15)}};
    // The area that each transition leads into and the offset that it moves the player by.
    private static readonly (int area, Vector3 offset)[] TRANSITIONS = {
        (2, new Vector3(4, 0, 0)), (1, new Vector3(-4, 0, 0)), (3, new Vector3(0, -4, 0)), (1, new Vector3(0, 4, 0))};

    private readonly List<GameObject> objects = new List<GameObject>();
    public readonly GameObject player, startPanel, gameDonePanel;
    public readonly GameObject[] letters = new GameObject[5];
    public readonly AreaTransitions[] transitions;
    public readonly PlayerController playerController;
    public readonly CameraController cameraController;
    public readonly LetterController letterController;
    public readonly Text highScore, time, score;
    public readonly Button play, restart;
    public readonly Image won, lost;

    public GameScene()
    {
        // Clearing first lets each GameScene, including a second one built in the same run, stand
        // alone: Find and Camera.main see only objects made after this.
        SceneManager.CreateScene("Game");
        GameObject camera = Make("Main Camera", null, "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        player = Make("Player", null, "Player");
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<Collider2D>();
        playerController = player.AddComponent<PlayerController>();
        // speed is a private inspector field, so Serialize sets it by reflection, as it does the
        // controllers' private fields below.
        Serialize(playerController, "speed", 5f);
        cameraController = camera.AddComponent<CameraController>();
        cameraController.target = player.transform;
        cameraController.smoothing = 0.1f;
        cameraController.minPosition = AREA_BOUNDS[0][0];
        cameraController.maxPosition = AREA_BOUNDS[0][1];

        GameObject letterParent = Make("Letters", null);
        letterController = letterParent.AddComponent<LetterController>();
        // Sprite i is named after the i-th capital letter, 0 giving A and 25 giving Z, so Screen
        // and the tests read each letter object's letter from its sprite's name.
        letterController.spriteArray = Enumerable.Range(0, 26).Select(i => new Sprite { name = "" + (char)('A' + i) }).ToArray();
        for (int i = 0; i < letters.Length; i++) {
            // Named and tagged Letter1 to Letter5 under the Letters parent, so hiding that parent
            // would hide all five from Touch and Send.
            letters[i] = Make("Letter" + (i + 1), letterParent, "Letter" + (i + 1));
            letters[i].AddComponent<SpriteRenderer>();
            letters[i].AddComponent<Collider2D>();
        }
        letterController.letterObjects = letters;
        playerController.letterController = letterController;

        GameObject startCanvas = Make("Canvas Game Start", null);
        startPanel = Make("Panel Game Start", startCanvas);
        highScore = Make("Text High Score", startPanel).AddComponent<Text>();
        play = Make("Button Play", startPanel).AddComponent<Button>();
        GameStartController gameStart = startCanvas.AddComponent<GameStartController>();
        Serialize(gameStart, "textHighScore", highScore);
        Serialize(gameStart, "buttonPlay", play);
        gameStart.panelGameStart = startPanel;

        GameObject doneCanvas = Make("Canvas Game Done", null);
        playerController.canvasGameDone = doneCanvas.AddComponent<Canvas>();
        gameDonePanel = Make("Panel Game Done", doneCanvas);
        won = Make("Image Won", gameDonePanel).AddComponent<Image>();
        lost = Make("Image Lost", gameDonePanel).AddComponent<Image>();
        time = Make("Text Time", gameDonePanel).AddComponent<Text>();
        score = Make("Text Score", gameDonePanel).AddComponent<Text>();
        restart = Make("Button Restart", gameDonePanel).AddComponent<Button>();
        GameOverController gameOver = doneCanvas.AddComponent<GameOverController>();
        Serialize(gameOver, "textTime", time);
        Serialize(gameOver, "textScore", score);
        Serialize(gameOver, "buttonRestart", restart);
        Serialize(gameOver, "backgroundWon", won);
        Serialize(gameOver, "backgroundLost", lost);
        gameOver.panelGameDone = gameDonePanel;
        gameOver.panelGameStart = startPanel;

        // Transition i+1 takes row i of TRANSITIONS: the first gets area 2's bounds, (31, -7) to
        // (35, 11), and moves the player by (4, 0, 0).
        transitions = TRANSITIONS.Select((t, i) => {
            AreaTransitions transition = Make("Area Transition " + (i + 1), null).AddComponent<AreaTransitions>();
            transition.newMinPos = AREA_BOUNDS[t.area - 1][0];
            transition.newMaxPos = AREA_BOUNDS[t.area - 1][1];
            transition.movePlayer = t.offset;
            return transition;
        }).ToArray();

        // Start goes out only after every reference is wired; since Send checks each object as it
        // reaches it, an object that an earlier object's Start has hidden gets no Start.
        Send("Start");
    }

    private GameObject Make(string name, GameObject parent, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.parent = parent?.transform;
        objects.Add(go);
        return go;
    }

    // Sets a private [SerializeField] inspector field, as the engine's loader does.
    private static void Serialize(object target, string field, object value)
    {
        // With NonPublic, GetField finds private fields declared on the target's own type but not
        // ones private to a base class; a name it cannot find gives null, and SetValue then
        // throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    // Sends the message to the behaviours of every active object.
    private void Send(string message)
    {
        foreach (GameObject go in objects) {
            // An object whose own flag or any parent's is off gets nothing, so a hidden panel
            // silences everything beneath it.
            if (go.activeInHierarchy) {
                go.SendMessage(message);
            }
        }
    }

    // Runs frames for that many seconds: Update, then the physics step, then LateUpdate.
    public void Frames(float seconds)
    {
        // The frame count is seconds times 64, rounded half to even: 1 second gives 64 frames,
        // 0.01 gives 0.64 and so one frame, and exactly half a frame gives none.
        for (int frame = (int)Math.Round(seconds / FRAME_TIME); frame > 0; frame--) {
            Time.deltaTime = FRAME_TIME;
            Send("Update");
            foreach (GameObject go in objects) {
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                if (body != null && go.activeInHierarchy) {
                    // The physics step moves each active body by one frame of its velocity and
                    // leaves z alone: a velocity of (5, 0) adds 0.078125 to x.
                    go.transform.position += new Vector3(body.velocity.x * FRAME_TIME, body.velocity.y * FRAME_TIME, 0);
                }
            }
            // LateUpdate follows the move, so it sees the positions this frame's step produced.
            Send("LateUpdate");
        }
    }

    // Holds the axes for that many seconds of frames, then lets go.
    public void Move(float horizontal, float vertical, float seconds)
    {
        Input.SetAxisRaw("Horizontal", horizontal);
        Input.SetAxisRaw("Vertical", vertical);
        Frames(seconds);
        // Releasing both axes means later frames, such as those of wait, see no key held.
        Input.SetAxisRaw("Horizontal", 0);
        Input.SetAxisRaw("Vertical", 0);
    }

    // A click reaches a button only where it is shown.
    public void Click(Button button)
    {
        if (button.gameObject.activeInHierarchy) {
            button.onClick.Invoke();
        }
    }

    // The physics engine's contact of the player with letter n; a hidden letter is not touched.
    public void Touch(int n)
    {
        // n counts from 1, so touch 1 means letters[0]; the Collision2D carries that letter's
        // object as the thing hit.
        if (letters[n - 1].activeInHierarchy) {
            player.SendMessage("OnCollisionEnter2D", new Collision2D(letters[n - 1]));
        }
    }

    public void Cross(int n)
    {
        // Unlike Touch and Click, this sends the trigger message whether or not the transition's
        // object is active.
        transitions[n - 1].gameObject.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
    }

    // The app exits.
    public void Quit()
    {
        Send("OnDisable");
    }

    // Runs one typed command, or prints the usage; false once the app has quit.
    public bool Command(string line)
    {
        // Runs of spaces count as one, and a blank line gives an empty command, which falls
        // through to the usage.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        // An argument that is not an invariant-culture number becomes NaN; every comparison with
        // NaN is false, so it fails all the checks below and move 1 x 2 prints the usage.
        float[] n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
        // axis accepts exactly -1, 0 and 1, so 1.0 passes and 0.5 does not; index accepts whole
        // numbers from 1 to count, which makes the int casts below exact.
        Func<float, bool> axis = f => f == -1 || f == 0 || f == 1;
        Func<float, int, bool> index = (f, count) => f >= 1 && f <= count && f == Math.Floor(f);
        // Each command needs exactly its number of arguments: quit 1 prints the usage.
        if (command == "quit" && n.Length == 0) {
            Quit();
            return false;
        } else if (command == "play" && n.Length == 0) {
            Click(play);
        } else if (command == "restart" && n.Length == 0) {
            Click(restart);
        } else if (command == "move" && n.Length == 3 && axis(n[0]) && axis(n[1]) && n[2] >= 0) {
            Move(n[0], n[1], n[2]);
        } else if (command == "wait" && n.Length == 1 && n[0] >= 0) {
            Frames(n[0]);
        } else if (command == "touch" && n.Length == 1 && index(n[0], letters.Length)) {
            Touch((int)n[0]);
        } else if (command == "cross" && n.Length == 1 && index(n[0], transitions.Length)) {
            Cross((int)n[0]);
        } else {
            Console.WriteLine(USAGE);
        }
        // A rejected line also returns true, so only quit ends Main's loop.
        return true;
    }

    // What the screen shows, and where the objects stand.
    public string Screen()
    {
        StringBuilder s = new StringBuilder();
        // The start panel is checked first and wins if both are up; with neither up a round is
        // under way.
        if (startPanel.activeInHierarchy) {
            s.AppendLine("Start screen: " + highScore.text + "  [Play]");
        } else if (gameDonePanel.activeInHierarchy) {
            // The two images are read by their enabled flags, each on its own, so the line can
            // name both or neither.
            s.AppendLine("Game over: " + (won.enabled ? "You won " : "") + (lost.enabled ? "You lost " : "")
                + "| Time: " + time.text + " | Score: " + score.text + "  [Restart]");
        } else {
            s.AppendLine("Playing");
        }
        Vector3 p = player.transform.position, c = cameraController.transform.position;
        Vector2 min = cameraController.minPosition, max = cameraController.maxPosition;
        // Invariant formatting keeps a decimal point whatever the machine's culture.
        s.AppendLine(FormattableString.Invariant($"Player ({p.x:0.00}, {p.y:0.00}), camera ({c.x:0.00}, {c.y:0.00}) within ({min.x}, {min.y}) to ({max.x}, {max.y}), time {playerController.timeSecs:0.00} s, letters found {playerController.score}"));
        foreach (GameObject letter in letters) {
            Vector3 l = letter.transform.position;
            string shown = letter.activeInHierarchy ? "shown" : "hidden";
            s.AppendLine(FormattableString.Invariant($"{letter.name} {letter.GetComponent<SpriteRenderer>().sprite.name} at ({l.x}, {l.y}) {shown}"));
        }
        return s.ToString();
    }

    public static void Main()
    {
        GameScene scene = new GameScene();
        Console.WriteLine(USAGE);
        Console.Write(scene.Screen());
        for (string line = Console.ReadLine(); line != null; line = Console.ReadLine()) {
            Console.WriteLine("> " + line);
            if (!scene.Command(line)) {
                return;
            }
            Console.Write(scene.Screen());
        }
        // Input that ends without quit still quits, so OnDisable runs; after quit the early return
        // skips this line, so Quit runs only once.
        scene.Quit();
    }
}
