/*
 * Counts the score up at an interval that shrinks as the score grows, and publishes the resulting
 * difficulty through the static speedGameAscent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
    public Text ScoreTxt;
    private int score;
    public static float speedGame = 2f;
    public static float speedGameAscent = 0f;
    private bool canCount = true;
    public static float staticspeedGame;
    public double DifficultValue;
    WaitForSecondsRealtime timeSpeed;

    private void Start()
    {
        staticspeedGame = speedGame;
    }

    private void Update()
    {
        // Uses last frame's value. Example: score 100 gives DifficultValue 1, so ascent 1 and a 1
        // s interval from the 2 s base.
        speedGameAscent = (float)DifficultValue;
        speedGame = staticspeedGame - (float)DifficultValue;
        timeSpeed = new WaitForSecondsRealtime(speedGame);
        DifficultValue = Mathf.Sqrt(score) / 10;
        

    }

    private void FixedUpdate()
    {
        ScoreTxt.text = score.ToString();

        if (canCount)
        {
            // canCount stays false until CountScore finishes, so only one count runs at a time.
            StartCoroutine(nameof(CountScore));
        }
        canCount = false;
    }

    IEnumerator CountScore()
    {
        yield return timeSpeed;
        score++;
        canCount = true;
    }
}
