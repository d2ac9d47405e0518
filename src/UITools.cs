/*
 * Loads scenes by build index, either relative to the active scene by plus or minus one, or by an
 * absolute index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UITools : MonoBehaviour
{
    private void NextScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    private void PreviousScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }

    private void LoadScene(int scene)
    {
        SceneManager.LoadScene(scene);
    }
}
