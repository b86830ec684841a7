/*
 * Mouse controls for a scene view. Holding the right button orbits RouteTr around TargetTr,
 * holding the middle button pans RouteTr, and the scroll wheel changes the camera's field of view.
 * Update reads the buttons and sets flags, cursors and the start position. LateUpdate, which Unity
 * runs after every Update in a frame, turns the mouse movement since m_StartPos into rotation or
 * translation. StopAroud halts both.
 */
using UnityEngine;

public class DragRouteAround : MonoBehaviour
{
    public Texture2D RightCursorTex;
    public Texture2D MoveCursorTex;
    public Camera Camera;
    public Transform RouteTr;
    public Transform TargetTr;
    public float RouteSpeed = 5f;   //m_Route oritate speed
    public float ScaleSpeed = 1f; //m_Camera scale speed
    public float MoveSpeed = 50f; //m_Camera move speed
    public bool StopAroud;
    private bool isPress;       //record the right mouse is pressed
    private bool isWheelPress;    //record the wheel mouse is pressed
    private bool isDrag;        //record the left mouse is draging
    private bool isMove;         //record the wheel mouse is moveing
    private Vector3 m_StartPos = Vector3.zero;   //m_Route is oritating Vector
    // Use this for initialization
    private void Start()
    {
        // Puts the camera at a fixed local offset, looking down at 45 degrees.
        Camera.transform.localPosition = new Vector3(0, 27, -30);
        Camera.transform.eulerAngles = new Vector3(45, 0, 0);
    }
    // Update is called once per frame
    private void Update()
    {
        if (StopAroud)
        {
            return;
        }
        if (Input.GetMouseButtonDown(2))
        {
            isWheelPress = true;
            m_StartPos = Input.mousePosition;
        }
        // isMove is set again on each frame the button is held, and LateUpdate clears it after
        // moving, so panning happens once per frame.
        if (Input.GetMouseButton(2) && isWheelPress)
        {
            isMove = true;
            Cursor.SetCursor(MoveCursorTex, Vector2.zero, CursorMode.ForceSoftware);
        }
        if (Input.GetMouseButtonUp(2))
        {
            isWheelPress = false;
            Cursor.SetCursor(null, Vector2.zero, CursorMode.ForceSoftware);
        }
        if (Input.GetMouseButtonDown(1))
        {
            isPress = true;
            m_StartPos = Input.mousePosition;
            Cursor.SetCursor(RightCursorTex, Vector2.zero, CursorMode.ForceSoftware);
        }
        if (Input.GetMouseButton(1) && isPress)
        {
            isDrag = true;
        }
        if (Input.GetMouseButtonUp(1))
        {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.ForceSoftware);
        }
        // Scrolling down widens the view and scrolling up narrows it, by ScaleSpeed per frame;
        // each limit check runs before the change and returns from Update.
        if (Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            if (Camera.fieldOfView > 200)
                return;
            Camera.fieldOfView += ScaleSpeed;
        }
        if (Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            if (Camera.fieldOfView < 1)
                return;
            Camera.fieldOfView -= ScaleSpeed;
        }
    }
    private void LateUpdate()
    {
        if (StopAroud)
        {
            return;
        }
        if (TargetTr == null || RouteTr == null)
        {
            return;
        }
        if (Input.GetMouseButton(1) && isPress && isDrag)
        {
            // Only the direction of the mouse movement counts, since it is normalized. A purely
            // horizontal drag with RouteSpeed 5 at 60 frames per second turns about 0.083 degrees
            // per frame around the target's up axis, while vertical movement turns around
            // RouteTr's own right axis.
            Vector3 distance = Input.mousePosition - m_StartPos;
            if (Vector3.Distance(Input.mousePosition, m_StartPos) > 0)
            {
                distance = distance.normalized;
                RouteTr.RotateAround(TargetTr.position, TargetTr.up, RouteSpeed * Time.deltaTime * distance.x);
                RouteTr.RotateAround(TargetTr.position, RouteTr.right, -RouteSpeed * Time.deltaTime * distance.y);
            }
            // Resetting the start each frame makes the next frame measure only new movement.
            m_StartPos = Input.mousePosition;
            isDrag = false;
        }
        if (Input.GetMouseButton(2) && isMove && isWheelPress)
        {
            Vector3 distance = Input.mousePosition - m_StartPos;
            if (Vector3.Distance(Input.mousePosition, m_StartPos) > 0)
            {
                distance = distance.normalized;
                // Translate moves along RouteTr's local axes; a rightward mouse move shifts it
                // along its local left.
                RouteTr.Translate(Vector3.left * distance.x * Time.deltaTime * MoveSpeed);
                RouteTr.Translate(Vector3.down * distance.y * Time.deltaTime * MoveSpeed);
            }
            m_StartPos = Input.mousePosition;
            isMove = false;
        }
    }
}
