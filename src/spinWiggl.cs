using UnityEngine;

public class spinWiggl : MonoBehaviour
{
    

    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        // One degree per second about the local up axis, independent of frame rate.
        transform.Rotate( Vector3.up * Time.deltaTime, Space.Self);
    }

  
}
