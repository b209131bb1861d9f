/*
 * Reads one pointer each frame and exposes it to other scripts as three flags and a position. The
 * pointer is the left mouse button on desktop, or the first touch on other devices. Update clears
 * every flag at the start of the frame, so touch-down and touch-up are true only on the frame they
 * happen, and touch stays true while held. Presses and releases over UI are ignored. It also sets
 * dragLastTime once the pointer has moved far enough or been held long enough. The instance
 * registers itself as Global.inputManager in Awake so that other scripts can reach it from Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputManager : MonoBehaviour
{
    /// <summary>
    /// Reset on each press; set once the press travels more than dragLength or lasts over one
    /// second, and stays true until the next press.
    /// </summary>
    [HideInInspector]
    public bool dragLastTime;

    //local data
    private Camera mainCamera;
    private Vector2 touchPosition;
    private Vector2 touchStartPos;
    /// <summary>
    /// In pixels; Start replaces it with 4% of the screen height, for example 43.2 on a
    /// 1080-pixel-high screen.
    /// </summary>
    private float dragLength = 10f;
    private float dragCounter;
    private int fingerID = -1;    //-1 standalone, 0 mobile
    /// <summary>
    /// Pulse flags rebuilt in each Update; callers see only the current frame's state.
    /// </summary>
    private bool touchDownBool, touchBool, touchUpBool;

    private void Awake()
    {
        //initial reference
        Global.inputManager = this;
    }

    private void Start()
    {
        //initial reference from scene
        mainCamera = Camera.main; //camera on scene
        dragLength = Screen.height * 0.04f;
        // IsPointerOverGameObject takes -1 for the mouse pointer and a finger id for touches.
        fingerID = SystemInfo.deviceType == DeviceType.Desktop ? -1 : 0;
    }

    private void Update()
    {
        //reset it
        touchDownBool = false;
        // With no touch on a mobile device, all flags stay false and the position stays at zero
        // for this frame.
        touchBool = false;
        touchUpBool = false;
        touchPosition = Vector3.zero;

        //check for platform & deivce type
        if (SystemInfo.deviceType == DeviceType.Desktop)
        {
            // The mouse position is read every frame, even with no button held, so hover positions
            // are reported as well.
            touchPosition = Input.mousePosition;

            //mouse control
            if (Input.GetMouseButtonDown(0) && !UIHitCheck())
            {
                touchDownBool = true;
                // A new press restarts the hold timer and the drag state from the press point.
                dragCounter = 0f;
                dragLastTime = false;
                touchStartPos = touchPosition;
            }
            if (Input.GetMouseButton(0))
            {
                touchBool = true;
                dragCounter += Time.deltaTime;
                // Either the distance or the time limit is enough; for example, a still press
                // becomes a drag after 1 second.
                if (Vector2.Distance(touchStartPos, touchPosition) > dragLength || dragCounter > 1f)
                {
                    dragLastTime = true;
                }
            }
            // A release over UI raises no touch-up, so a drag that ends over UI is not released on
            // this frame.
            if (Input.GetMouseButtonUp(0) && !UIHitCheck())
            {
                touchUpBool = true;
            }
        }
        else if (Input.touchCount > 0)
        {
            // Only the first touch is tracked; any further fingers are ignored.
            Touch touch = Input.GetTouch(0);
            touchPosition = touch.position;

            //touch input
            if (touch.phase == TouchPhase.Began && !UIHitCheck())
            {
                touchDownBool = true;
                dragCounter = 0f;
                dragLastTime = false;
                touchStartPos = touchPosition;
            }
            // Stationary counts as held, so the hold timer keeps running while the finger rests.
            if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
            {
                touchBool = true;
                dragCounter += Time.deltaTime;
                if (Vector2.Distance(touchStartPos, touchPosition) > dragLength || dragCounter > 1f)
                {
                    dragLastTime = true;
                }
            }
            // Ended and Canceled both count as a release, as long as the pointer is not over UI.
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                if (!UIHitCheck())
                {
                    touchUpBool = true;
                }
            }
        }
    }

    public bool GetTouchDown()
    {
        return touchDownBool;
    }

    public bool GetTouch()
    {
        return touchBool;
    }

    public bool GetTouchUp()
    {
        return touchUpBool;
    }

    public Vector3 TouchPosition()
    {
        return touchPosition;
    }

    public Vector3 TouchToWorldPosition()
    {
        // touchPosition is a Vector2, so the screen point passed here has z 0 before the result's
        // z is also set to 0.
        Vector3 point = mainCamera.ScreenToWorldPoint(touchPosition);
        point.z = 0f;
        return point;
    }

    public bool UIHitCheck()
    {
        // Fed by touchDownBool and touchUpBool, which are kept off whenever the pointer is over a
        // UI element.
        if (EventSystem.current.IsPointerOverGameObject(fingerID))
        {
            return true;
        }
        return false;
    }
}
