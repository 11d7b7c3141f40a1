/*
 * Round settings and the PlayerPrefs keys for saved scores, shared across scripts.
 */
using UnityEngine;

public class Constants 
{
    public const int TIME_SCORE_VALUE = 100;
    public const float TIME_LIMIT = 180f;
    public const string PREFS_SCORE_NAME = "score";
    public const string PREFS_HIGH_SCORE_NAME = "highScore";
}
