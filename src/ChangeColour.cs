/*
 * Caches the mesh renderers of this object and its children, and offers a coroutine that shifts
 * all their materials toward one colour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChangeColour : MonoBehaviour
{
    private IEnumerator coroutine;
    private Renderer[] rends;
    private NpcFsm myFsm;

    // Start is called before the first frame update
    void Start()
    {
        rends = GetComponentsInChildren<MeshRenderer>();
        myFsm = GetComponent<NpcFsm>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator LerpColour()
    {
        float percentage = 0.0f;

        while (percentage < 1.0f)
        {
            // Raising the fraction by 0.01 and waiting 0.1 s each pass gives about 100 steps,
            // roughly 10 seconds. Lerping from the current colour with a growing fraction makes it
            // settle on the target.
            percentage += 0.01f;

            for (int i = 0; i < rends.Length; i++)
            {

                for (int j = 0; j < rends[i].materials.Length; j++)
                {
                    rends[i].materials[j].color = Color.Lerp(rends[i].materials[j].color, new Color(255, 32, 32), percentage);
                }
            }

            yield return new WaitForSeconds(.1f);
        }

    }


}
