/*
 * Moves the gun with the input axes, fires bullet rigidbodies along the gun's forward axis, and
 * pauses or resumes play through Time.timeScale and a set of menu buttons. AmmoCount is static, so
 * it keeps its value across scene reloads. WallController reads it to end the level, and
 * MainMenuController resets it to 20. Each shot lowers it and refreshes the ammo and power texts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GunController : MonoBehaviour
{
    float initial_position_x;
    float initial_position_y;
    float initial_position_z;
    bool gamePaused = false;
    public static int AmmoCount = 20;
    [SerializeField]
    float speed;
    [SerializeField] 
    Rigidbody bullet;
    [SerializeField]
    float power;
    [SerializeField]
    Transform gun;
    [SerializeField]
    private GameObject[] buttons;
    [SerializeField]
    private Text ammoText;
    [SerializeField]
    private Text powerText;

    // Start is called before the first frame update
    void Start()
    {
        initial_position_x = transform.position.x;
        initial_position_y = transform.position.y;
        initial_position_z = transform.position.z;
        // Time.timeScale carries over between scene loads, so this undoes a pause left behind when
        // restartLevel is used from the pause menu.
        resumeGame();
        setTexts();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey("r"))
        {
            // Holding r snaps the gun back to the position recorded in Start and skips movement
            // for that frame.
            transform.position = new Vector3(initial_position_x, initial_position_y, initial_position_z);
        }
        else
        {
            float move_x = Input.GetAxis("Horizontal") * Time.deltaTime * speed;
            // Scaled deltaTime is 0 while timeScale is 0, so the gun cannot move during a pause.
            float move_y = Input.GetAxis("Vertical") * Time.deltaTime * speed;
            // Vertical input moves the gun along its local Y.
            transform.Translate(move_x, move_y, 0);
        }

        // GetButtonDown fires once per press, and the ammo check keeps the count from going below
        // 0.
        if (Input.GetButtonDown("Fire1") && !gamePaused && GunController.AmmoCount >= 1)
        {
            shootToGunDirection();
            GunController.AmmoCount--;
            setTexts();
        }

        if (Input.GetKey(KeyCode.Escape))
        {
            gamePaused = true;
            Time.timeScale = 0f;
            enableButtons(true);
        }

        if(Input.GetAxis("Mouse ScrollWheel") > 0f )
        {
            // Each wheel step changes power by 100; for example, 500 becomes 600 after one step
            // up.
            power += 100;
            setTexts();
        }else if(Input.GetAxis("Mouse ScrollWheel") < 0f)
        {
            power -= 100;
            setTexts();
        }

    }

    void shootToCameraDirection()
    {
        Rigidbody bullet_new = Instantiate(bullet, transform.position, Quaternion.identity, transform);
        bullet_new.AddForce(transform.forward * power);
    }

    void shootToGunDirection()
    {
        // The bullet is spawned at the gun and parented to it, and it gets a single push of size
        // power along gun.forward.
        Rigidbody bullet_new = Instantiate(bullet, gun.position, Quaternion.identity, gun);
        bullet_new.AddForce(gun.forward * power);
    }

    public void resumeGame()
    {
        gamePaused = false;
        Time.timeScale = 1;
        enableButtons(false);
    }

    public void quitGame()
    {
        Application.Quit();
    }

    public void restartLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    private void enableButtons(bool enabled)
    {
        foreach(GameObject btn in buttons)
        {
            btn.SetActive(enabled);
        }
    }
    private void setTexts()
    {
        ammoText.text = "Ammo: " + GunController.AmmoCount;
        powerText.text = "Power: " + power;
    }
}
