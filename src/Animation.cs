using UnityEngine;

public class Animation : MonoBehaviour
{
    /// <summary>
    /// Inside this class Animation names this script, not Unity's Animation component.
    /// </summary>
    Animation animation;
    
    // Start is called before the first frame update
    void Start()
    {
        animation = GetComponent<Animation>();
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
