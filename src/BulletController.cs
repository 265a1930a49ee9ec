using UnityEngine;

public class BulletController : MonoBehaviour
{
    int last_sec = 0;
    int curr_sec = 0;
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
        // Checks once per real-time second instead of every frame.
        curr_sec = (int)Time.realtimeSinceStartup;
        if (curr_sec != last_sec)
        {
            if (isFalling())
            {
                // Removes bullets that fell below y = -50 so they do not pile up.
                Destroy(gameObject);
            }
            last_sec = curr_sec;
        }


    }
}
