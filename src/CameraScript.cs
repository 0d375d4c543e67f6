/*
 * Each frame, after all Update calls, moves a second camera to the main camera's x and y truncated
 * toward zero onto a grid of 1/pixelSize world units, keeping the second camera's own depth.
 */
using UnityEngine;
using static Unity.Mathematics.math;

public class CameraScript : MonoBehaviour
{
    Camera mainCam;
    public Camera captureCam;

    float offsetX;
    float offsetY;
    int pixelSize;
    // Start is called before the first frame update
    void Start()
    {
        mainCam = Camera.main;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Integer division, so a view 1080 pixels high gives 27 steps per world unit.
        pixelSize = mainCam.pixelHeight / 40;

        // The C# remainder keeps the sign, so the fraction is truncated toward zero and the whole
        // part is added back. With pixelSize 27, 2.5 gives 13/27 plus 2, about 2.481, and -2.5
        // gives about -2.481.
        offsetX = mainCam.transform.position.x % 1;
        
        if(offsetX >= 0) {
           offsetX = floor(offsetX * pixelSize)/pixelSize;
           
        }
        else {
            offsetX = ceil(offsetX * pixelSize)/pixelSize;
           
        }

        if (mainCam.transform.position.x >= 0) {
            offsetX += floor(mainCam.transform.position.x);
           
        }
        else {
           offsetX += ceil(mainCam.transform.position.x);
        }

        offsetY = mainCam.transform.position.y % 1;

        if(offsetY >= 0) {
           offsetY = floor(offsetY * pixelSize)/pixelSize;
           
        }
        else {
            offsetY = ceil(offsetY * pixelSize)/pixelSize;
           
        }

        if (mainCam.transform.position.y >= 0) {
            offsetY += floor(mainCam.transform.position.y);
           
        } 
        else {
            offsetY += ceil(mainCam.transform.position.y);
        }

        captureCam.transform.position = new Vector3(offsetX, offsetY, captureCam.transform.position.z);
    }

}
