/*
 * Spawns pairs of falling platforms in an endless coroutine. The second platform goes on the wider
 * side of the first, and sometimes a power-up goes above it. The wait between pairs shrinks as
 * Score.speedGameAscent rises.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlataformSpawner : MonoBehaviour
{
    /// <summary>
    /// Static and left at the second platform of the latest pair, which MinotroScript uses as its
    /// respawn point.
    /// </summary>
    public static Vector2 PlatformPosicion = new Vector2(0, 7);
    Vector2 PowerUpPosicion = new Vector2(0, 8);
   


    public GameObject[] Plataforms;
    public GameObject[] PowerUps;

    public static float speed = .03f;

    float minWaitTime = 1.5f;
    float startWaitTime = 1.5f;
    float waitTime;
    private int randomPlatform;
    private float firstPlatformX;

    private void Start()
    {

        StartCoroutine(nameof(Spawner));
        
    }

    private void Update()
    {

    }


    IEnumerator Spawner()
    {

        while (true)
        {
            // The wait uses the previous minimum. The new minimum is 1.5 minus speedGameAscent, so
            // ascent 0.3 gives waits of 1.2 to 1.8 s the next time.
            waitTime = Random.Range(minWaitTime, minWaitTime*1.5f);
            minWaitTime = startWaitTime - Score.speedGameAscent;
            yield return new WaitForSecondsRealtime(waitTime);
            PlatformPosicion.x = Random.Range(-5.5f, 5.5f);
            randomPlatform = Random.Range(0, Plataforms.Length);
            Instantiate(Plataforms[randomPlatform], PlatformPosicion, new Quaternion(0, 0, 0, 0));
            firstPlatformX = PlatformPosicion.x;
            randomPlatform = Random.Range(0, Plataforms.Length);
            // True when firstPlatformX is negative: x = -2 puts the second platform between 3.5
            // and 5.5, at least 5.5 away from the first.
            if(5.5f-firstPlatformX > 5.5+firstPlatformX) {
                PlatformPosicion.x = Random.Range(firstPlatformX + 5.5f, 5.5f);
            }else {
                PlatformPosicion.x = Random.Range(-5.5f, firstPlatformX - 5.5f);

            }
            PowerUpPosicion.x = PlatformPosicion.x;
            Instantiate(Plataforms[randomPlatform], PlatformPosicion, new Quaternion(0, 0, 0, 0));


            // The integer Range excludes 20, so 19 of 40 values pass.
            if (Random.Range(-20,20) > 0)
            {
                Instantiate(PowerUps[Random.Range(0, PowerUps.Length)], PowerUpPosicion, new Quaternion(0, 0, 0, 0));

            }



        }

    }
}
