/*
 * Unity runs Start as a coroutine because it returns IEnumerator, so each yield splits the loop
 * across frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class kuji : MonoBehaviour
{
    // Start is called before the first frame update
    IEnumerator Start()
    {
        for (int i = 0; true; i++)
        {
            if (i % 1000 == 0)
            {
                yield return null;
            }

            if (Random.Range(0, 50000) == 0)
            {
                // This logs the zero-based i, so a hit on the very first draw prints 0.
                Debug.Log(i);
                break;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
