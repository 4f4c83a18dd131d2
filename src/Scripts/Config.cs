/*
 * On Start, copies the inspector's animator sets into the static fields of the selection, card and
 * player scripts, then raises the static start flag that PlayerSelection waits for. It also shows
 * the stored post-processing setting: as a button sprite in config mode, or by enabling an object
 * in game mode. ToggleFX flips that setting.
 */
using UnityEngine;
using UnityEngine.UI; 


public class Config : MonoBehaviour
{
    /// <summary>
    /// One animation style in four colour variants; the scripts that use it read colour 0 as red, 1
    /// yellow, 2 blue and 3 pink.
    /// </summary>
    [System.Serializable]
    public class animObj
    {
        public RuntimeAnimatorController red;
        public RuntimeAnimatorController blue;
        public RuntimeAnimatorController yellow;
        public RuntimeAnimatorController pink;
    }

    private string postProcessingKey = "PostProcessingTrigger";

    
    public animObj[] animationsInput = new animObj[10];
    
    public GameObject PostPButton;
    public GameObject PostPObject;
    public Sprite On;
    public Sprite Off;

    /// <summary>
    /// Indexed by player number 0 to 3 to give each player its jump and down keys.
    /// </summary>
    public static KeyCode[] UpArr = new KeyCode[] { KeyCode.W, KeyCode.UpArrow, KeyCode.I, KeyCode.T };
    public static KeyCode[] DownArr = new KeyCode[] { KeyCode.S, KeyCode.DownArrow, KeyCode.K, KeyCode.G };

    public bool ConfigMode;

    public bool GameMode;

    public static bool start = false;

    private void Start()
    {
        PlayerSelection.animations = animationsInput;
        MinotroScript.animations = animationsInput;
        PlayerInTheCard.animations = animationsInput;
        start = true;

        // A missing key reads as 0, so post-processing starts off until it is toggled.
        if (PlayerPrefs.GetInt(postProcessingKey) == 0)//postpocesing with the button
        {
            if (ConfigMode)
            {
                PostPButton.GetComponent<Image>().sprite = Off;
            }
            else if (GameMode)
            {
                PostPObject.SetActive(false);
            }
        }
        else
        {
            if (ConfigMode)
            {
               PostPButton.GetComponent<Image>().sprite = On;
            }
            else if(GameMode)
            {
                PostPObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Only stores the flag and swaps the button sprite; PostPObject follows the stored value on
    /// the next Start.
    /// </summary>
    public void ToggleFX()
    {
        if(PlayerPrefs.GetInt(postProcessingKey) == 0)
        {
            PlayerPrefs.SetInt(postProcessingKey, 1);
            PostPButton.GetComponent<Image>().sprite = On;
        }
        else
        {
            PlayerPrefs.SetInt(postProcessingKey, 0);
            PostPButton.GetComponent<Image>().sprite = Off;
        }
    }
}
