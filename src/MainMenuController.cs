using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void StartGame()
    {
        SceneManager.LoadScene("Level-1");
        // AmmoCount is static, so it survives scene loads; it is reset here because nothing else
        // refills it between games.
        GunController.AmmoCount = 20;
    }

    public void MainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
