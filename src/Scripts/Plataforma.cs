/*
 * A platform that falls each physics step, faster as difficulty rises, and is destroyed below y =
 * -6. Each one picks a random "Left" or "Right" tag, which MinotroScript reads to push riders and
 * which moving platforms show in the animator.
 */
using UnityEngine;

public class Plataforma : MonoBehaviour
{
    public Rigidbody2D rb2D;
    public static float speed;
    public bool MovementPlatform;


    private void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();
        speed = PlataformSpawner.speed;
        if(Random.Range(0,2) == 1)
        {
            this.tag = "Right";
        }
        else
        {
            this.tag = "Left";
        }
    }

    private void Update()
    {
        if (rb2D.position.y <= -6)
        {
            Destroy(this.gameObject);
        }
        if (MovementPlatform)
        {
            if (this.tag == "Right")
            {
                GetComponent<Animator>().SetBool("right", true);
            }
            else
            {
                GetComponent<Animator>().SetBool("right", false);
            }
        }
        

    }

    private void FixedUpdate()
    {
        // Example: ascent 0.5 gives 0.03 + 0.01 = 0.04 units per step.
        speed = PlataformSpawner.speed  +Score.speedGameAscent/50;
        rb2D.MovePosition(new Vector2(rb2D.position.x, rb2D.position.y - speed));
    }



}
