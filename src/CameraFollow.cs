/*
 * Makes the camera ease each frame toward a point held 150 above and 40 behind (toward -z) a
 * target.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public GameObject objectLookedAt;
    public GameObject lerpPoint;
    public float speed;

    // Start is called before the first frame update
    void Start()
    {

    }

    void Update()
    {

        lerpPoint.transform.position = new Vector3(objectLookedAt.transform.position.x, objectLookedAt.transform.position.y + 150, objectLookedAt.transform.position.z - 40);
        // The lerp fraction is speed times frame time, so speed 3 at 60 fps closes 5% of the
        // remaining gap each frame.
        transform.position = Vector3.Lerp(transform.position, lerpPoint.transform.position, speed * Time.deltaTime);
    }

}
