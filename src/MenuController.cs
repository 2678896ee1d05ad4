/*
 * Menu button handlers: one loads the MapTruck scene and the other quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
    public void StartGameButton()
    {
        SceneManager.LoadScene("MapTruck");
        Debug.Log("Somsak");
    }

    public void ExitGame()
    {
        Debug.Log("Game is exiting...");
        Application.Quit();
    }
}
