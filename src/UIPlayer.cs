using UnityEngine;

public class UIPlayer : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Turns -150 degrees per second about Y regardless of frame rate; one full turn takes 2.4
        // seconds.
        transform.Rotate(new Vector3(0, -150.0f * Time.deltaTime, 0));
    }
}
