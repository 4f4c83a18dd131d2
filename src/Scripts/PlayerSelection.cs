/*
 * Character selection screen. Each player cycles a colour and an animation style with the Plus and
 * Negative methods, which update the colour swatch and the preview animator at once. Save writes
 * the choices to PlayerPrefs for the game scene. Update loads the saved choices once, after
 * Config.Start has filled the animation sets and raised Config.start.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSelection : MonoBehaviour
{
    public Sprite[] colors;
    public int numberOfPlayers;
    public Image[] color;
    public Animator[] anim;
    /// <summary>
    /// Config.Start replaces this with the inspector array, so that array's length sets how many
    /// styles PlusAnim and NegativeAnim cycle through.
    /// </summary>
    public static Config.animObj[] animations = new Config.animObj[10];
    public int[] colour;
    public int[] animatium;
    public string[] PlayerPrefAnimation;
    public string[] PlayerPrefColor;

    public void Update()
    {
        // Clearing the flag afterwards makes this load run only once per Config.Start.
        if (Config.start)
        {
            // Every per-player array needs at least numberOfPlayers entries.
            for (int i = numberOfPlayers - 1; i > -1; i--)
            {
                colour[i] = PlayerPrefs.GetInt(PlayerPrefColor[i]);
                animatium[i] = PlayerPrefs.GetInt(PlayerPrefAnimation[i]);
                color[i].sprite = colors[colour[i]];
                Set(i);
            }
            Config.start = false;
        }
    }
    public void PlusColor(int numberPlayer)
    {
        // Wraps around: with four colours, 3 goes to 0, and NegativeColor takes 0 to 3.
        if (colour[numberPlayer] == colors.Length - 1)
        {

            colour[numberPlayer] = 0;
        }
        else
        {

            colour[numberPlayer] += 1;
        }
        color[numberPlayer].sprite = colors[colour[numberPlayer]];
        Set(numberPlayer);
    }

    public void NegativeColor(int numberPlayer)
    {
        if (colour[numberPlayer] == 0)
        {

            colour[numberPlayer] = colors.Length - 1;
        }
        else
        {

            colour[numberPlayer] -= 1;
        }
        color[numberPlayer].sprite = colors[colour[numberPlayer]];
        Set(numberPlayer);
    }

    /// <summary>
    /// Choices live only in these arrays until Save stores them.
    /// </summary>
    public void PlusAnim(int numberPlayer)
    {
        if (animatium[numberPlayer] == animations.Length - 1)
        {

            animatium[numberPlayer] = 0;
        }
        else
        {

            animatium[numberPlayer] += 1;
        }
        Set(numberPlayer);
    }

    public void NegativeAnim(int numberPlayer)
    {
        if (animatium[numberPlayer] == 0)
        {

            animatium[numberPlayer] = animations.Length - 1;
        }
        else
        {

            animatium[numberPlayer] -= 1;
        }
        Set(numberPlayer);
    }

    private void Set(int numberPlayer)
    {
        // Colour indices above 3 change the swatch but keep the previous controller. Walking is
        // set so the preview plays its walk cycle.
        switch (colour[numberPlayer])
        {
            case 0:
                anim[numberPlayer].runtimeAnimatorController = animations[animatium[numberPlayer]].red;
                anim[numberPlayer].SetBool("Walking", true);
                break;
            case 1:
                anim[numberPlayer].runtimeAnimatorController = animations[animatium[numberPlayer]].yellow;
                anim[numberPlayer].SetBool("Walking", true);
                break;
            case 2:
                anim[numberPlayer].runtimeAnimatorController = animations[animatium[numberPlayer]].blue;
                anim[numberPlayer].SetBool("Walking", true);
                break;
            case 3:
                anim[numberPlayer].runtimeAnimatorController = animations[animatium[numberPlayer]].pink;
                anim[numberPlayer].SetBool("Walking", true);
                break;
            default:
                break;
        }
    }


    public void Save()
    {

        for (int i = numberOfPlayers - 1; i > -1; i--)
        {
            PlayerPrefs.SetInt(PlayerPrefColor[i], colour[i]);
            PlayerPrefs.SetInt(PlayerPrefAnimation[i], animatium[i]);
        }


    }

}
