/*
 * Shows a player's chosen look on a card. Start reads the stored colour and style indices for
 * PlayerNumber and assigns the matching animator controller from the static animations array,
 * which Config.Start fills.
 */
using UnityEngine;

public class PlayerInTheCard : MonoBehaviour
{
    public static Config.animObj[] animations;

    public int PlayerNumber;
    private int colorPP;
    private int animationPP;
    readonly string[] animationArr = new string[] { "animation1", "animation2", "animation3", "animation4" };
    readonly string[] colorArr = new string[] { "color1", "color2", "color3", "color4" };

    public GameObject anim;

    void Start()
    {
        // Missing keys read as 0, which gives red in the first style.
        colorPP = PlayerPrefs.GetInt(colorArr[PlayerNumber]);
        animationPP = PlayerPrefs.GetInt(animationArr[PlayerNumber]);
        Set();

    }

    private void Set()
    {
        // Colour 0 is red, 1 yellow, 2 blue, 3 pink; any other index leaves the controller
        // unchanged.
        switch (colorPP)
        {
            case 0:
                anim.GetComponent<Animator>().runtimeAnimatorController = animations[animationPP].red;
                break;
            case 1:
                anim.GetComponent<Animator>().runtimeAnimatorController = animations[animationPP].yellow;
                break;
            case 2:
                anim.GetComponent<Animator>().runtimeAnimatorController = animations[animationPP].blue;
                break;
            case 3:
                anim.GetComponent<Animator>().runtimeAnimatorController = animations[animationPP].pink;
                break;
            default:
                break;
        }

    }
}
