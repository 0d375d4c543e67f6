/*
 * Each frame, sets the animator's playback speed and moves the object toward trackPoint by at most
 * speed times frame time, stopping exactly on it.
 */
using UnityEngine;

public class MetalBallScript : MonoBehaviour
{
    [SerializeField] Transform trackPoint;
    [SerializeField] float speed;
    [SerializeField] float speedAnimation;

    void Start()
    {
        
    }

    void Update()
    {
        GetComponent<Animator>().speed = speedAnimation;
        transform.position = Vector3.MoveTowards(transform.position, trackPoint.position, speed * Time.deltaTime);

    }
}
