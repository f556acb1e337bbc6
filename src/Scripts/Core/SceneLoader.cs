/*
 * Thin hooks that load a scene by build index or quit the application.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class SceneLoader:MonoBehaviour
{
    public void LoadScene(int i)
    {
        SceneManager.LoadScene(i);
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
