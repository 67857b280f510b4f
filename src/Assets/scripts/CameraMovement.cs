/*
 * Switches the main camera's orthographic size between a zoomed-in and a zoomed-out level,
 * starting zoomed in. Each zoom method changes the size only when the zoomed flag says the other
 * level is active, so repeated calls do nothing. The class also holds drag fields and a helper
 * that turns a screen point into a raycast hit point.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    //Private Floats
    float minMoveDistance;

    //Private Vectors
    Vector3 worldStartPoint;
    Vector3 worldEndPoint;
    Vector3 cameraStartPoint;
    Vector3 cameraEndPoint;
    public float CameraOffsetLEFT;
    public float CameraOffsetRIGHT;
    public float CameraOffsetUP;
    public float CameraOffsetDOWN;

    float cameraDistance;
    Vector2 worldDelta;
    bool cameraMoving;
    Vector2 lastWorldPosition;
    Vector2 lastCameraPosition;
    bool zoomed;
    public float speed;

    // Use this for initialization
    void Start ()
    {
        // Integer division gives a fiftieth of the screen width, for example 1080 px gives 21.
        minMoveDistance = Screen.width / 50;
        zoomed = true;
        Camera.main.orthographicSize = 231.26f;
    }

    public void ZoomInCamera()
    {
        if (!zoomed)
        {
            zoomed = true;
            Camera.main.orthographicSize = 231.26f;
        }
    }

    public void ZoomOutCamera()
    {
        if (zoomed)
        {
            zoomed = false;
            Camera.main.orthographicSize = 640.16f;
        }
    }

    /// <summary>
    /// When the ray hits nothing, hit keeps its default value and the result is the origin.
    /// </summary>
    Vector2 getWorldPoint(Vector2 screenPoint)
    {
        RaycastHit hit;
        Physics.Raycast(Camera.main.ScreenPointToRay(screenPoint), out hit);
        return hit.point;
    }

}
