/*
 * Removes this card when its player number exceeds the stored UIcardAmount.
 */
using UnityEngine;

public class PlayerCardUI : MonoBehaviour
{
    public int playerNumber;
    private void Start()
    {
        if(PlayerPrefs.GetInt("UIcardAmount") < playerNumber)
        {
            Destroy(this.gameObject);
        }
    }
}
