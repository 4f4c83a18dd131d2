/*
 * Menu navigation: each public method loads a scene named in the inspector, quits, or shows or
 * hides an exit panel. Before loading the matching scene, the PlaysN methods record which players
 * take part. They write per-player flags that MinotroScript reads and a card count that
 * PlayerCardUI reads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EsceneManagemento : MonoBehaviour
{
    

    public string Play;
    public string Options;
    public string Menu;
    public string Store;
    public bool escToExitMenu;
    public bool escToExitGame;
    public GameObject canvasExit;
    public string players1;
    public string players2;
    public string players3;
    public string players4;
    public string game;

    public int number;
    

    private void Update()
    {
        // GetKey stays true every frame while escape is held, so these calls repeat until the
        // scene changes.
        if (escToExitMenu)
            if (Input.GetKey("escape"))
            {
                esceneMenu();
            }
        if (escToExitGame)
            if (Input.GetKey("escape"))
            {
                ExitCanvas();
            }



    }

    public void escenePlay()
    {
        SceneManager.LoadScene(Play);
    }

    public void esceneOptions()
    {

        SceneManager.LoadScene(Options);
    }

    public void esceneMenu()
    {
        SceneManager.LoadScene(Menu);
    }

    public void ExitGame()
    {

        // Application.Quit has no effect inside the editor.
        Application.Quit();
    }


    public void StoreGame()
    {
        SceneManager.LoadScene(Store);
    }

    public void CloseExitCanvas()
    {

        canvasExit.SetActive(false);
    }
    public void ExitCanvas()
    {
        canvasExit.SetActive(true);
    }
    /// <summary>
    /// A flag of 0 keeps that player; 1 makes its MinotroScript destroy itself at Start. Example:
    /// Plays2 keeps players 1 and 2 and sets UIcardAmount to 2, so PlayerCardUI removes cards 3 and
    /// 4.
    /// </summary>
    public void Plays1()
    {
        PlayerPrefs.SetInt("play1", 0);
        PlayerPrefs.SetInt("play2", 1);
        PlayerPrefs.SetInt("play3", 1);
        PlayerPrefs.SetInt("play4", 1);
        PlayerPrefs.SetInt("UIcardAmount", 1);
        SceneManager.LoadScene(players1);
    }

    public void Plays2()
    {
        PlayerPrefs.SetInt("play1", 0);
        PlayerPrefs.SetInt("play2", 0);
        PlayerPrefs.SetInt("play3", 1);
        PlayerPrefs.SetInt("play4", 1);
        PlayerPrefs.SetInt("UIcardAmount", 2);
        SceneManager.LoadScene(players2);
    }

    public void Plays3()
    {
        PlayerPrefs.SetInt("play1", 0);
        PlayerPrefs.SetInt("play2", 0);
        PlayerPrefs.SetInt("play3", 0);
        PlayerPrefs.SetInt("play4", 1);
        PlayerPrefs.SetInt("UIcardAmount", 3);
        SceneManager.LoadScene(players3);
    }

    public void Plays4()
    {
        PlayerPrefs.SetInt("play1", 0);
        PlayerPrefs.SetInt("play2", 0);
        PlayerPrefs.SetInt("play3", 0);
        PlayerPrefs.SetInt("play4", 0);
        PlayerPrefs.SetInt("UIcardAmount", 4);
        SceneManager.LoadScene(players4);
    }

    public void EnterGame()
    {
        SceneManager.LoadScene(game);
    }
}
