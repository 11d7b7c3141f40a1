using System.Collections.Generic;
using UnityEngine;

public class LetterController : MonoBehaviour
{
    public readonly string[] LETTER_TAGS = {"Letter1", "Letter2", "Letter3", "Letter4", "Letter5"};
    public readonly string[] WORDS = {"APPLE", "HEART", "YEARN", "VALID", "NOMAD", "ABODE", "SMILE", "KNOWN", "BUDDY", "HEALS"};
    public readonly float[] LETTER_POSITIONS_AREA1 = {-14, 9, -18, 0, -18, 7, -10, 9, 4, 9, 7, 9, 2, -4, 10, -3};
    public readonly float[] LETTER_POSITIONS_AREA2 = {21, -9, 26, -9, 32, -7, 32, 2, 32, 9, 35, 11, 21, 12};
    public readonly float[] LETTER_POSITIONS_AREA3 = {9, -12, -3, -12, -18, -14, -10, -13, -13, -20, -15, -24, -10, -24, -5, -21, -1, -22, 6, -20, 12, -17};
    public string word = "";
    public Sprite[] spriteArray;
    public GameObject[] letterObjects;

    // Start is called before the first frame update
    void Start()
    {   
        initialize();
    }

    public void initialize() {
        System.Random r = new System.Random();

        // Choose the word randomly from the list of possibilities
        int wordIndex = r.Next(0, WORDS.Length);
        word = WORDS[wordIndex];

        // Reset the Letter GameObjects
        char[] letters = word.ToCharArray(); 
        
        // Set the sprite images to the new word's letters
        if (letters.Length == LETTER_TAGS.Length) {
            // Brings back the letters that were hidden when collected in the last round.
            foreach(GameObject go in letterObjects) {
                go.SetActive(true);
            }

            // count follows the tag order, so the letter at position count goes to the object
            // tagged Letter{count+1}.
            int count = 0;
            foreach(string letterTag in LETTER_TAGS) {
                // Find returns only active objects, so this must come after the letters are
                // reactivated.
                GameObject letterGO = GameObject.Find(letterTag);

                if (letterGO != null) {
                    SpriteRenderer letterSprite = letterGO.GetComponent<SpriteRenderer>();
                    // This assumes the sprites are ordered A to Z, so 'A' maps to index 0. A
                    // non-letter character would index outside the array.
                    letterSprite.sprite = spriteArray[char.ToUpper(letters[count]) - 'A'];
                } else {
                    Debug.Log("Failed to find game object for " + letterTag);
                }
                count ++;
            }
        } else {
            Debug.Log("Invalid word length: " + letters.Length);
        }
        
        // Position the letter in a random location in the map, not overlapping others
        List<int> setLetters = new List<int>();
        List<int> area1Log = new List<int>();
        List<int> area3Log = new List<int>();

        for(int letter = 0; letter < LETTER_TAGS.Length; letter ++) {
            int letterIndex;

            // Find a letter to position that hasn't been positioned yet
            do {
                // Retries until an unused index comes up, so the five letters each get a distinct
                // object. Because there are exactly five, the loop always ends.
                letterIndex = r.Next(0, LETTER_TAGS.Length);
            } while(setLetters.Contains(letterIndex));
            setLetters.Add(letterIndex);

            int positionIndex;
            // The first two letters go to area 1, the next two to area 3, and the last to area 2.
            if (letter < 2) {
                // Find a position to place the letter that shouldn't overlap with other letters
                do {
                    // Each position is an x, y pair, so a pair number times two gives the index of
                    // its x value. For example, 8 values give pairs 0 to 3 and x indices 0, 2, 4
                    // and 6.
                    positionIndex = r.Next(0, LETTER_POSITIONS_AREA1.Length / 2) * 2;
                } while (area1Log.Contains(positionIndex));
                area1Log.Add(positionIndex);

                // The purpose of adding 5 to the x position is to position the letter as if the player
                // found the letters from the larger area first and had to venture out into the map from there.
                letterObjects[letterIndex].transform.position = new Vector3(LETTER_POSITIONS_AREA1[positionIndex] + 5, LETTER_POSITIONS_AREA1[positionIndex + 1], 0);
                Debug.Log("Letter " + letterIndex + " set to position " + LETTER_POSITIONS_AREA1[positionIndex] + ", " + LETTER_POSITIONS_AREA1[positionIndex+1]);
            } else if (letter < 4) {
                // Find a position to place the letter that shouldn't overlap with other letters
                do {
                    positionIndex = r.Next(0, LETTER_POSITIONS_AREA3.Length / 2) * 2;
                } while (area3Log.Contains(positionIndex));
                area3Log.Add(positionIndex);

                // The purpose of adding 5 to the x position is to position the letter as if the player
                // found the letters from the larger area first and had to venture out into the map from there.   
                letterObjects[letterIndex].transform.position = new Vector3(LETTER_POSITIONS_AREA3[positionIndex] + 5, LETTER_POSITIONS_AREA3[positionIndex + 1], 0);
                Debug.Log("Letter " + letterIndex + " set to position " + LETTER_POSITIONS_AREA3[positionIndex] + ", " + LETTER_POSITIONS_AREA3[positionIndex+1]);
            } else {
                // We don't really need to protect against overlapping positions for the single letter in area 2 because
                // area 2 is so much larger than the other lots that the chance of overlap is very low and the consequences
                // aren't really that big.
                positionIndex = r.Next(0, LETTER_POSITIONS_AREA2.Length / 2) * 2;

                // The purpose of adding 5 to the x position is to position the letter as if the player
                // found the letters from the larger area first and had to venture out into the map from there.    
                letterObjects[letterIndex].transform.position = new Vector3(LETTER_POSITIONS_AREA2[positionIndex] + 5, LETTER_POSITIONS_AREA2[positionIndex + 1], 0);
                Debug.Log("Letter " + letterIndex + " set to position " + LETTER_POSITIONS_AREA2[positionIndex] + ", " + LETTER_POSITIONS_AREA2[positionIndex+1]);
            }
        }
    }
}
