using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
    public Text ScoreTxt;
    private int score;
    public static float speedGame = 2f;
    public static float speedGameAscent = 0f;
    private bool state = true;
    public static float staticspeedGame;
    public double DifficultValue;
    WaitForSecondsRealtime timeSpeed;

    private void Start()
    {
        staticspeedGame = speedGame;
    }

    private void Update()
    {
        speedGameAscent = 0 + (float)DifficultValue;
        speedGame = staticspeedGame - (float)DifficultValue;
        timeSpeed = new WaitForSecondsRealtime(speedGame);
        DifficultValue = Mathf.Sqrt(score) / 10;
        

    }

    private void FixedUpdate()
    {
        ScoreTxt.text = score.ToString();

        if (state)
        {
            StartCoroutine(nameof(enumerator));
        }
        state = false;
    }

    IEnumerator enumerator()
    {
        yield return timeSpeed;
        score++;
        state = true;
    }
}
