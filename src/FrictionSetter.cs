/*
 * Sets both friction values of the assigned physics material to 0.2 when aStart is called, then
 * logs the dynamic value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;



public class FrictionSetter : MonoBehaviour
{
    [SerializeField]
    private PhysicMaterial kore;
    public void aStart()
    {
        float friction = 0.2f;
        kore.dynamicFriction = friction;
        kore.staticFriction = friction;
        Debug.Log(kore.dynamicFriction);
    }

    private void Update()
    {
    }
}
