/*
 * Moves a background layer down by a speed set from its layer index, and wraps it back to the top
 * once it drops below a limit, so the scroll loops.
 */
using UnityEngine;

public class BackgroungParallax : MonoBehaviour
{
    public float velocity;
    public float TopMargin;
    public float DownMargin;
    public int posicion;

    private void Start()
    {
        // Indices 0 to 5 replace the inspector velocity; any other index keeps it.
        switch (posicion)
        {
            case 0:
                velocity = 0;
                break;
            case 1:
                velocity = 1;
                break;
            case 2:
                velocity = 2;
                break;
            case 3:
                velocity = 4;
                break;
            case 4:
                velocity = 6;
                break;
            case 5:
                velocity = 8;
                break;
            default:
                break;
        }
    }

    private void Update()
    {
        if (this.transform.position.y < DownMargin)
        {
            // Wrapping also resets x to 0.
            this.transform.position = new Vector2(0, TopMargin);
        }
    }

    private void FixedUpdate()
    {
        // Example: velocity 4 lowers the layer 0.004 units per physics step.
        this.transform.position = new Vector2(0, this.transform.position.y - velocity / 1000);
    }

}
