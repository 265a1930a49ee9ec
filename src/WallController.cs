/*
 * Builds a grid of bricks as children of this object, counts down a time limit once per real
 * second, and switches scenes when time runs out, when every brick is gone, or when bricks remain
 * with no ammo left. Bricks destroy themselves after falling, so the child count serves as the
 * bricks-remaining total shown on screen. The countdown only advances while Time.timeScale is
 * exactly 1, so a pause freezes it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WallController : MonoBehaviour
{
    [SerializeField]
    private GameObject brick_prefab;
    [SerializeField]
    private int nbr_of_wall_rows = 4;
    [SerializeField]
    private int nbr_of_wall_cols = 5;

    [SerializeField]
    private Text bricksText;
    [SerializeField]
    private Text timeText;
    [SerializeField]
    private int maxTime;

    int last_sec = 0;
    int curr_sec = 0;
    int timeLeft;
    
    void Start()
    {
        Debug.Log("rows: " + nbr_of_wall_rows + ", cols: " + nbr_of_wall_cols);
        CreateWall();
        last_sec = curr_sec = (int)Time.realtimeSinceStartup;
        timeLeft = maxTime;
        setTexts();
    }

    private void CreateWall()
    {
        if(brick_prefab == null)
        {
            return;
        }
        int brick_nbr = 0;
        for (int row = 0; row< nbr_of_wall_rows; row++)
        {
            for(int col = 0; col < nbr_of_wall_cols; col++)
            {
                GameObject brick = Instantiate(brick_prefab, new Vector3(), Quaternion.identity, this.gameObject.transform);
                // Each brick is offset by its own scale. With scale 1, row 0 col 2 sits at local
                // (2, 0.5, 0), and each row is lifted by half a brick height.
                brick.transform.localPosition = new Vector3(col * brick.transform.localScale.x, (row+0.5f) * brick.transform.localScale.y, 0);
                BrickController brickController = brick.GetComponent<BrickController>();
                brickController.setName(brick_nbr++);
            }
        }
    }

    void Update()
    {
        curr_sec = (int)Time.realtimeSinceStartup;
        if (curr_sec != last_sec)
        {
            if (Time.timeScale == 1)
            {
                timeLeft--;
            }
            setTexts();
            // The checks below still run in the same tick, so a later LoadScene call can also be
            // made.
            if(timeLeft <= 0)
            {
                SceneManager.LoadScene("MainMenu");
            }
            // No children means every brick has been destroyed; Level-1 leads to Level-2, and any
            // other scene goes to the main menu.
            if (this.transform.childCount == 0)
            {
                Scene scene = SceneManager.GetActiveScene();
                if (scene.name == "Level-1")
                {
                    SceneManager.LoadScene("Level-2");
                }
                else if (scene.name == "Level-2")
                {
                    SceneManager.LoadScene("MainMenu");
                }
                else
                {
                    SceneManager.LoadScene("MainMenu");
                }
            }
            // Requiring at least one child keeps a cleared wall with no ammo from also loading
            // GameOver.
            if (this.transform.childCount > 0 && GunController.AmmoCount < 1)
            {
                SceneManager.LoadScene("GameOver");
            }
            last_sec = curr_sec;

        }

    }

    private void setTexts()
    {
        bricksText.text = "Bricks: " + this.transform.childCount;
        timeText.text = "Time left: " + timeLeft;
    }

}
