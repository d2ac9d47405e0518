/*
 * Button handlers that load scenes by name, quit the application, or step the build index by one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
    public void loadGame()
    {
        // Time.timeScale is global and survives scene loads, so it is set back to 1 from the pause
        // or defeat value of 0 before loading.
        Time.timeScale = 1f;
        SceneManager.LoadScene("Game");
    }

    public void loadMenu()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("Menu");
    }

    public void loadIntro()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("Intro");
    }

    public void QuitApp()
    {
        Application.Quit();
    }

    private void NextScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    private void PreviousScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }
}
