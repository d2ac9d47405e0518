using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroManager : MonoBehaviour
{
    public GameObject first;
    public GameObject second;

    void Start()
    {
        StartCoroutine(LoadChat());
    }

    /// <summary>
    /// Runs the intro as two screens advanced by Space, then loads the next scene in build order.
    /// </summary>
    IEnumerator LoadChat()
    {
        // Primera imagen activa al empezar
        first.SetActive(true);

        // Espera hasta que se pulse la barra espaciadora
        yield return waitForKeyPress(KeyCode.Space);

        // Desactiva la primera imagen
        first.SetActive(false);

        // Espera 2 segundos antes de activar la segunda imagen
        yield return new WaitForSeconds(2f);

        // Activa la segunda imagen
        second.SetActive(true);

        // Espera hasta que se pulse la barra espaciadora por segunda vez
        yield return waitForKeyPress(KeyCode.Space);

        // Desactiva la segunda imagen
        second.SetActive(false);

        // Espera 3 segundos antes de cargar la escena
        yield return new WaitForSeconds(3f);

        // Carga la escena
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    /// <summary>
    /// Yields one frame per check because GetKeyDown is true only on the press frame.
    /// </summary>
    IEnumerator waitForKeyPress(KeyCode key)
    {
        while (true)
        {
            // Espera hasta que se pulse la tecla correspondiente
            if (Input.GetKeyDown(key)) break;

            // Yielding null resumes next frame, so the check never blocks the main thread.
            yield return null;
        }
    }
}
