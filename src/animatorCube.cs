/*
 * Turns the object 0.25 degrees about z every physics tick.
 */
using UnityEngine;

public class animatorCube : MonoBehaviour
{
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        transform.Rotate(0, 0, 0.25f);
    }
}
