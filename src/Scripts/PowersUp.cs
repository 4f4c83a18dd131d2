/*
 * A power-up that falls with the platforms, though its speed grows by ascent/80 against their
 * ascent/50. It disappears below y = -6 or when a Player touches it.
 */
using UnityEngine;

public class PowersUp : MonoBehaviour
{
    public Rigidbody2D rb2D;
    private float speed;
    private void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();
    }
    private void FixedUpdate()
    {
        speed = PlataformSpawner.speed + Score.speedGameAscent/80;
        rb2D.MovePosition(new Vector2(rb2D.position.x, rb2D.position.y - speed));
        if (rb2D.position.y <= -6)
        {
            Destroy(this.gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            Destroy(this.gameObject);
        }
    }
}
