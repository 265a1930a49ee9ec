/*
 * Removes its brick object once it falls below a height of -50, testing only when the truncated
 * real-time second differs from the last one tested.
 */
using UnityEngine;

public class BrickController : MonoBehaviour
{
    private int id;
    int last_sec = 0;
    int curr_sec = 0;



    /// <summary>
    /// Stores the number and renames the object; for example, 7 gives Brick-7.
    /// </summary>
    public void setName(int id)
    {
        this.id = id;
        this.gameObject.name = "Brick-" + id;
    }

    // Start is called before the first frame update
    void Start()
    {
        last_sec = curr_sec = (int)Time.realtimeSinceStartup;
    }

    public bool isFalling()
    {
        if (transform.position.y < -50)
        {
            return true;
        }
        return false;
    }

    // Update is called once per frame
    void Update()
    {
        curr_sec = (int)Time.realtimeSinceStartup;
        // Real time ignores timeScale, so this test keeps running during a pause.
        if (curr_sec != last_sec)
        {
            
            if (isFalling())
            {
                Destroy(gameObject);
            }
            last_sec = curr_sec;
        }


    }
}
