using UnityEngine;

public class MOOOVE : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        // Turns one degree about the local Y axis every frame, not scaled by time.
        transform.Rotate(new Vector3(0, 1, 0));
    }

   
}
