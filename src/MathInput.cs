/*
 * Turns touch, mouse and gamepad input into actions on a two-row grid of number tiles, the
 * pause-menu buttons and an exit button. When no tile is held, each LateUpdate looks for a new
 * press, trying to grab a tile under the point before trying a button. While a tile is held, it
 * follows the same finger or the held mouse button and is released when that input ends. Gamepad
 * axes move a cursor whose target depends on MathManager's paused flag and on gameEnded: pause
 * buttons, grid places or the exit button. Start caches the camera, the row list and the manager,
 * all of which LateUpdate reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class MathInput : MonoBehaviour
{
    /// <summary>
    /// Set true by MathManager when a round ends and false when one starts; while true, confirm
    /// presses the exit button and the cursor sits on it.
    /// </summary>
    public bool gameEnded;

    Camera _camera;

    /// <summary>
    /// Non-null while a tile is held; this switches LateUpdate from looking for new presses to
    /// dragging, and it is cleared when the holding input ends.
    /// </summary>
    MathTile _draggedTile;
    
    public GameObject cursor;
    
    
    public MathTilePlace[] firstRowPlaces;
    public MathTilePlace[] secondRowPlaces;

    /// <summary>
    /// Set by any fresh axis push this frame and cleared once the cursor has been shown.
    /// </summary>
    bool arrowPushed;
    /// <summary>
    /// Stays false until the first axis push, so Jump and Action do nothing before the player has
    /// moved the cursor.
    /// </summary>
    bool cursorVisible;

    MathOperation _mathOperation;

    /// <summary>
    /// Grid cursor position; a push can move it one step out of range, and it is wrapped back in
    /// the same LateUpdate before it is used.
    /// </summary>
    int selectedRow, selectedCol;

    [HideInInspector] public bool cursorEnabled = true;

    public LayerMask tilesMask;
    [Header("ButtonMask, SOLO en mathpuzzleScene")]
    public LayerMask buttonsMask;

    public float distanceToCamera = 10f;

    /// <summary>
    /// Collider found by the last grab or button check; DragTile reads its z so a dragged tile
    /// keeps its depth.
    /// </summary>
    Collider2D _touchedCollider;
    Vector3 _grabPoint;
    
    /// <summary>
    /// Row 0 is firstRowPlaces and row 1 is secondRowPlaces, added in that order in Start.
    /// </summary>
    List<MathTilePlace[]> mathTilePlaces = new List<MathTilePlace[]>();

    public ButtonParent[] mathPauseButtons;

    int selectedMathPauseButton;
    public MathButton exitButton;

    /// <summary>
    /// Finger holding the current tile, or -1 when none; mouse grabs store 1.
    /// </summary>
    int _fingerID = -1;

    /// <summary>
    /// Replaced in Start by the main camera's z and used to turn a world depth into a distance from
    /// the camera for ScreenToWorldPoint.
    /// </summary>
    float _cameraZ = -10f;

    MathManager _manager;

    void Start()
    {
        _camera = Camera.main;
        _cameraZ = _camera.transform.position.z;
        mathTilePlaces.Add(firstRowPlaces);
        mathTilePlaces.Add(secondRowPlaces);

        _mathOperation = FindObjectOfType<MathOperation>();

        _manager = MathManager.Instance;
    }

    /// <summary>
    /// Axis states from the previous frame, in the order up, down, right, left; a move fires only
    /// on the frame an axis first passes 0.9, so holding the stick moves the cursor once.
    /// </summary>
    bool[] lastPushed = new bool[4];
    bool[] newPushed = new bool[4];

    private void LateUpdate()
    {
        if (!_draggedTile)
        {
            if (Input.touchSupported)
            {
                // Only touches in the Began phase count, and the first one that grabs a tile or
                // hits a button ends the scan, so one frame handles at most one press.
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch touch = Input.GetTouch(i);

                    if (touch.phase == TouchPhase.Began)
                    {
                        if (CheckGrab(touch.position, touch.fingerId))
                            break;
                        if (CheckButton(touch.position))
                            break;
                    }
                }
            }
            else
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // A click that grabs a tile is not also checked against buttons.
                    if (!CheckGrab(Input.mousePosition, 1))
                        CheckButton(Input.mousePosition);
                }
            }
            if (cursorEnabled)
            {

                // Jump confirms the item under the cursor: a pause button while paused, the tile
                // in the selected place during play, or the exit button after the game has ended.
                if (Input.GetButtonDown("Jump")&& cursorVisible)
                {
                    if (_manager.paused)
                    {
                        if(mathPauseButtons != null && mathPauseButtons.Length > 0 && mathPauseButtons[selectedMathPauseButton].isActiveAndEnabled)
                            mathPauseButtons[selectedMathPauseButton].ButtonPressed();
                    }
                    else if (!gameEnded)
                    {
                        if (mathTilePlaces[selectedRow][selectedCol].Tile != null && mathTilePlaces[selectedRow][selectedCol].Tile.isActiveAndEnabled)
                        {
                            mathTilePlaces[selectedRow][selectedCol].Tile.GamepadSelect();
                        }
                    }
                    else
                    {
                        if (exitButton != null && exitButton.isActiveAndEnabled)
                        {
                            exitButton.Press();
                        }
                    }
                }


                else if (Input.GetButtonDown("Action")&& cursorVisible && _mathOperation != null)
                {
                    // Action unpauses, or during play sends the tiles back to their places; after
                    // the game has ended it does nothing unless paused.
                    if (_manager.paused)
                    {
                        _manager.unPauseMathGame();
                    }
                    else if(!gameEnded)
                    {
                        _mathOperation.SendTilesBackToPlace();
                    }
                }
                

                newPushed[0] = Input.GetAxis("Vertical") > 0.9f;
                newPushed[1] = Input.GetAxis("Vertical") < -0.9f;
                newPushed[2] = Input.GetAxis("Horizontal") > 0.9f;
                newPushed[3] = Input.GetAxis("Horizontal") < -0.9f;

                // Up and down walk the pause list while paused, clamped at both ends, and
                // otherwise change the grid row; left and right change only the column and are
                // ignored while paused or after the end.
                if (newPushed[0] && !lastPushed[0])
                {
                    if (_manager.paused)
                    {
                        if (mathPauseButtons != null && mathPauseButtons.Length > 0)
                        {
                            selectedMathPauseButton = Mathf.Max(selectedMathPauseButton - 1, 0);
                        }
                    }
                    else if (!gameEnded)
                        selectedRow--;
                    arrowPushed = true;
                }
                if (newPushed[1] && !lastPushed[1])
                {
                    if (_manager.paused)
                    {
                        if (mathPauseButtons != null && mathPauseButtons.Length > 0)
                        {
                            selectedMathPauseButton = Mathf.Min(selectedMathPauseButton + 1, mathPauseButtons.Length-1);
                        }
                    }
                    else if(!gameEnded)
                        selectedRow++;
                    arrowPushed = true;
                }
                if (newPushed[2] && !lastPushed[2])
                {
                    if (!gameEnded && !_manager.paused)
                        selectedCol++;

                    arrowPushed = true;
                }
                if (newPushed[3] && !lastPushed[3])
                {
                    if (!gameEnded && !_manager.paused)
                        selectedCol--;

                    arrowPushed = true;
                }

                lastPushed[0] = newPushed[0];
                lastPushed[1] = newPushed[1];
                lastPushed[2] = newPushed[2];
                lastPushed[3] = newPushed[3];

                // Any fresh push reveals the cursor, which then stays visible.
                if (arrowPushed)
                {
                    arrowPushed = false;
                    cursorVisible = true;
                    cursor.SetActive(true);
                    cursorVisible = true;

                    cursor.SetActive(true);
                }

                if (_manager.paused)
                {
                    if (mathPauseButtons != null && mathPauseButtons.Length > 0)
                    {
                        cursor.transform.position = mathPauseButtons[selectedMathPauseButton].transform.position;
                    }
                }
                else if(!gameEnded)
                {
                    // The row wraps between the two rows: row 1 pushed down becomes 2 % 2 = 0, and
                    // row 0 pushed up becomes -1, which C#'s % keeps as -1, so it is set to 1.
                    selectedRow = selectedRow % 2;

                    if (selectedRow < 0)
                        selectedRow = 1;


                    // The column wraps within the selected row's length, so rows of different
                    // sizes work: with 5 places, column 5 becomes 0 and -1 becomes 4; moving to a
                    // row of 3 from column 4 gives column 1.
                    selectedCol = selectedCol % mathTilePlaces[selectedRow].Length;
                    if (selectedCol < 0)
                        selectedCol = mathTilePlaces[selectedRow].Length - 1;

                    cursor.transform.position = mathTilePlaces[selectedRow][selectedCol].transform.position;
                }
                else
                {
                    if (exitButton != null)
                    {
                        cursor.transform.position = exitButton.transform.position;
                    }
                }
            }
        }
        else
        {
            // A held tile follows only the finger whose ID CheckGrab stored; only the Moved phase
            // moves it, while Stationary still counts as held.
            bool activeTouch = false;
            if (Input.touchSupported)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch touch = Input.GetTouch(i);


                    if (touch.fingerId == _fingerID && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
                    {
                        activeTouch = true;
                        if (touch.phase == TouchPhase.Moved)
                        {
                            DragTile(touch.position);
                        }


                        break;
                    }

                }
            }
            else
            {
                if (Input.GetMouseButton(0))
                {
                    activeTouch = true;
                    DragTile(Input.mousePosition);
                }
            }

            // When the holding finger lifts or is cancelled, or the mouse button is up, the tile
            // is released and the grab state resets, so the next frame looks for new presses.
            if (!activeTouch)
            {
                _draggedTile.Release();
                _draggedTile = null;
                _fingerID = -1;
            }
        }
    }

    public void EnableCursor(bool enable = true)
    {

    }

    /// <summary>
    /// Returns true only when a tile lies under the point and its Grab accepts, and never while
    /// paused. The screen point's z becomes the tile's distance from the camera so the grab point
    /// lies on the tile's plane, e.g. a tile at z 0 with the camera at -10 gives 10.
    /// </summary>
    bool CheckGrab(Vector3 touchPoint, int fingerId)
    {
        if (_manager.paused)
            return false;

        if (_touchedCollider = Physics2D.OverlapPoint(_camera.ScreenToWorldPoint(touchPoint), tilesMask))
        {
            _draggedTile = _touchedCollider.GetComponent<MathTile>();
            touchPoint.z = _touchedCollider.transform.position.z - _cameraZ;
            _grabPoint = _camera.ScreenToWorldPoint(touchPoint);

            if (_draggedTile.Grab(_grabPoint))
            {
                _fingerID = fingerId;
                return true;
            }
            else
            {
                // A refused grab clears the tile so LateUpdate stays in the press branch.
                _draggedTile = null;
            }
        }
        return false;
    }
    /// <summary>
    /// A MathButton on the collider takes priority over a ButtonParent; only the MathButton press
    /// returns true, and a ButtonParent press still returns false.
    /// </summary>
    bool CheckButton(Vector3 touchPoint)
    {
        if (_touchedCollider = Physics2D.OverlapPoint(_camera.ScreenToWorldPoint(touchPoint), buttonsMask))
        {
            MathButton mathButton = _touchedCollider.GetComponent<MathButton>();
            ButtonParent pauseButton = _touchedCollider.GetComponent<ButtonParent>();
            if (mathButton != null)
            {
                mathButton.Press();
                return true;
            }
            else if(pauseButton != null)
            {
                pauseButton.ButtonPressed();
            }

                
        }
        return false;
    }


    /// <summary>
    /// Uses the collider stored at grab time for depth, so it relies on being called only while a
    /// tile is held.
    /// </summary>
    void DragTile(Vector3 touchPoint)
    {
        touchPoint.z = _touchedCollider.transform.position.z - _cameraZ;
        _grabPoint = _camera.ScreenToWorldPoint(touchPoint);

        _draggedTile.Drag(_grabPoint);
    }
}
