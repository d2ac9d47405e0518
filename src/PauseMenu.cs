/*
 * Resume undoes PlayerManager's Tab pause by hiding the menu, relocking the cursor and restarting
 * time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
	public GameObject pauseMenuUi;
	public void Resume()
	{
		pauseMenuUi.SetActive(false);
		Cursor.lockState = CursorLockMode.Locked;
		Time.timeScale = 1f;
	}

	public void LoadMenu(){
		Time.timeScale = 1f;
		SceneManager.LoadScene("Menu");
	}
	public void Quit()
	{
		Application.Quit();
	}
}
