/*
 * Spins the object about its z axis, one way while Q is held and the other way while W is held.
 */
using UnityEngine;

public class SwordWork : MonoBehaviour
{
    [SerializeField]
    private GameObject rotwork;
    float rotter = 0f;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Q))
        {
            rotter -= Time.deltaTime * 300f;
        }
        if (Input.GetKey(KeyCode.W))
        {
            rotter += Time.deltaTime * 300f;
        }
        // Eases the speed back toward zero each frame, so the spin slows and stops once both keys
        // are released.
        rotter = Mathf.Lerp(rotter, 0f, Time.deltaTime * 2f);
        transform.Rotate(Vector3.forward * rotter * Time.deltaTime);
    }
}
