/*
 * Controls one player character. Start picks the player's axis and keys by PlayerNumber, removes
 * the player if it was not chosen, and applies the stored colour and style. Update reads input,
 * drives the animator and heart display, and scales gravity with Score.speedGameAscent.
 * FixedUpdate applies movement, ground and air jumps, and pushes from moving platforms. Trigger
 * contacts handle death, the spare life, power-ups and coins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class MinotroScript : MonoBehaviour
{

    [Header("Player :")]
    public int PlayerNumber;
    private KeyCode[] UpArr;
    private KeyCode[] DownArr;

    //Variables de input
    private string[] AxisInputHorizontalArr = new string[] { "Horizontal1", "Horizontal2", "Horizontal3", "Horizontal4" };
    private string[] animationArr = new string[] { "animation1", "animation2", "animation3", "animation4" };
    private string[] colorArr = new string[] { "color1", "color2", "color3", "color4" };
    private string[] playArr = new string[] { "play1", "play2", "play3", "play4" };


    [Header("Ray Cast :")]
    [SerializeField] private LayerMask escenaryLayerMask;
    [SerializeField] private LayerMask MovementPlatform;
    public float extraHeight;
    //Variables para ray cast

    [Header("Vars Movimiento :")]
    public float speed;
    public float jumpForce;
    private Vector2 inputVector;
    private Rigidbody2D rb2D;
    private CapsuleCollider2D cc2D;
    private Animator anim;
    
    private bool canjump = true;
    private string AxisInputHorizontal;
    
    private KeyCode up;
    private KeyCode down;

    [Header("Saltos :")]
    public int doubleJumps;
    private int tempJumps;

    /// <summary>
    /// A realtime wait, so the jump cooldown ignores Time.timeScale.
    /// </summary>
    private WaitForSecondsRealtime JumpDelay = new WaitForSecondsRealtime(0.4f);

    private int colorPP;
    private int animationPP;

    /// <summary>
    /// Filled by Config.Start; Start here reads it, so Config must have run first.
    /// </summary>
    public static Config.animObj[] animations;

    public bool Heart = true;
    /// <summary>
    /// Set by the heart power-up; while it is true, a kill moves the player back instead of
    /// destroying it.
    /// </summary>
    private bool revive;

    /// <summary>
    /// Tag of the moving platform last hit by IsMoved, "Left" or "Right" as Plataforma sets it.
    /// </summary>
    private string platformDirection;

    public float moveSpeedOnPlatform;

    public bool SecondHeart;

    public SpriteRenderer HeartSP;
    public SpriteRenderer SecondHeartSP;
    public Sprite HeartOn;
    public Sprite HeartOff;

    public Text Contador;
    public int Coins;

    private void Start()
    {
        AxisInputHorizontal = AxisInputHorizontalArr[PlayerNumber];
        UpArr = Config.UpArr;
        DownArr = Config.DownArr;

        up = UpArr[PlayerNumber];
        down = DownArr[PlayerNumber];
        // Destroy takes effect at the end of the frame, so the rest of Start still runs for a
        // removed player.
        if (PlayerPrefs.GetInt(playArr[PlayerNumber]) == 1)
        {
            HeartSP.sprite = HeartOff;
            Destroy(this.gameObject);
        }


        rb2D = GetComponent<Rigidbody2D>();
        cc2D = GetComponent<CapsuleCollider2D>();
        anim = GetComponent<Animator>();
        tempJumps = doubleJumps;
        colorPP = PlayerPrefs.GetInt(colorArr[PlayerNumber]);
        animationPP = PlayerPrefs.GetInt(animationArr[PlayerNumber]);

        // Colour index 0 is red, 1 yellow, 2 blue, 3 pink; any other value keeps the animator's
        // existing controller.
        switch (colorPP)
        {
            case 0:
                GetComponent<Animator>().runtimeAnimatorController = animations[animationPP].red;
                break;
            case 1:
                GetComponent<Animator>().runtimeAnimatorController = animations[animationPP].yellow;
                break;
            case 2:
                GetComponent<Animator>().runtimeAnimatorController = animations[animationPP].blue;
                break;
            case 3:
                GetComponent<Animator>().runtimeAnimatorController = animations[animationPP].pink;
                break;
            default:
                break;
        }

        Heart = true;
        SecondHeart = false;
    }



    private void Update()
    {
        // The axis is read every frame and applied in FixedUpdate.
        inputVector.x = Input.GetAxis(AxisInputHorizontal);


        #region Animacion
        //Animation mode
        if (!IsGrounded())
        {
            anim.SetBool("Jump", true);
        }
        else
        {
            anim.SetBool("Jump", false);
        }

        // The 0.1 dead zone stops tiny drift from flipping the sprite or starting the walk
        // animation; at rest the facing is kept.
        if (rb2D.velocity.x > 0.1)
        {
            this.gameObject.GetComponent<SpriteRenderer>().flipX = false;
            this.GetComponent<Animator>().SetBool("Walking", true);
        }
        else if (rb2D.velocity.x < -0.1)
        {
            this.gameObject.GetComponent<SpriteRenderer>().flipX = true;
            this.GetComponent<Animator>().SetBool("Walking", true);
        }
        else
        {
            this.GetComponent<Animator>().SetBool("Walking", false);
        }

        #endregion
        if (SecondHeart)
        {
            SecondHeartSP.sprite = HeartOn;
        }
        else
        {
            SecondHeartSP.sprite = HeartOff;
        }
        // The main heart shows as on while the object exists; it is switched off only just before
        // destruction.
        HeartSP.sprite = HeartOn;
        Contador.text = Coins.ToString();
        // Gravity grows with difficulty: at speedGameAscent 0.5 the scale is 2 + 1.5 = 3.5.
        rb2D.gravityScale = 2 + Score.speedGameAscent*3;
    }


    private void FixedUpdate()
    {
        // Horizontal velocity is replaced outright; vertical velocity is kept so jumps and falls
        // continue.
        rb2D.velocity = new Vector2(inputVector.x * speed, rb2D.velocity.y);

        // On the ground, a press refills the air jumps. In the air, each jump spends one and needs
        // canjump, which Jump restores 0.4 s later, so holding the key cannot spend every air jump
        // at once.
        if (Input.GetKey(up) && IsGrounded())
        {
            tempJumps = doubleJumps;
            canjump = false;
            StartCoroutine(nameof(Jump));
        }
        else if (Input.GetKey(up) && tempJumps > 0 && canjump)
        {
            tempJumps--;
            canjump = false;
            StartCoroutine(nameof(Jump));
        }

        if (IsMoved())
        {
            Debug.Log(platformDirection);
            // Any tag other than "Left" pushes right.
            if (platformDirection == "Left")
            {
                Debug.Log("izquierda");
                rb2D.AddForce(new Vector2(-moveSpeedOnPlatform, 0));

            }
            else
            {
                Debug.Log("derecha");
                rb2D.AddForce(new Vector2(moveSpeedOnPlatform, 0));
            }

        }
    }
    

    private bool IsGrounded()
    {
        // The ray starts at the centre and reaches half the collider height plus extraHeight, so
        // it only finds ground just below the feet.
        var hit = Physics2D.Raycast(this.transform.position, Vector2.down,
            cc2D.bounds.extents.y + extraHeight, escenaryLayerMask);
        return hit.collider != null;
    }

    private bool IsMoved()
    {
        var hit = Physics2D.Raycast(this.transform.position, Vector2.down,
            cc2D.bounds.extents.y + extraHeight, MovementPlatform);
        if (hit.collider != null)
        {
            platformDirection = hit.collider.gameObject.tag;
        }
        return hit.collider != null;
    }

    private IEnumerator Jump()
    {
        // Sets vertical speed instead of adding to it, so each jump starts with the same upward
        // speed whatever the fall speed.
        rb2D.velocity = new Vector2(rb2D.velocity.x, jumpForce);
        yield return JumpDelay;
        canjump = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Kill"))
        {
            if (revive)
            {
                // Respawns one unit above the platform the spawner placed last, and uses up the
                // spare life.
                rb2D.position = new Vector2(PlataformSpawner.PlatformPosicion.x, PlataformSpawner.PlatformPosicion.y + 1f);
                revive = false;
                SecondHeart = false;
            }
            else
            {
                HeartSP.sprite = HeartOff;
                Destroy(this.gameObject);
            }
        }
        if (collision.CompareTag("JumpPorwerUp"))
        {
            // Raises the lasting air-jump count and refills the current jumps.
            doubleJumps++;
            tempJumps = doubleJumps;
        }
        if (collision.CompareTag("HearthPowerUp"))
        {
            revive = true;
            SecondHeart = true;
        }
        if (collision.CompareTag("1coin"))
        {

            Coins += 1;

        }
        if (collision.CompareTag("5coin"))
        {

            Coins += 5;

        }
        if (collision.CompareTag("10coin"))
        {

            Coins += 10;

        }
        if (collision.CompareTag("15coin"))
        {

            Coins += 15;

        }
    }
}
