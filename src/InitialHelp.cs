/*
 * Single tutorial overlay that tracks the camera and plays help clips on request. Awake keeps the
 * first instance and destroys any later ones. ShowHelp picks a clip and a transform for the hand
 * to follow, and LateUpdate moves the overlay and the hand each frame. The move help waits for the
 * level to start before it plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class InitialHelp : MonoBehaviour {

    public static InitialHelp Instance
    {
        get
        {
            return s_initialHelp;
        }
    }

    public enum HelpClip { Move, Jump, Break, OldMan };

    public Transform handPivot;
    private Vector3 handOffset = new Vector3(1.2f, -1.2f, 0);
    private Vector3 _position = Vector3.zero;
    private Vector3 handPosition;
    private Transform handFollow;

    private static InitialHelp s_initialHelp = null;
    private Animator _anim;
    private Transform _tCamera;

    void Awake()
    {
        if (s_initialHelp == null)
        {
            s_initialHelp = this;
            _anim = GetComponent<Animator>();
            // The camera is read only here, so LateUpdate follows whatever was the main camera at
            // Awake.
            _tCamera = Camera.main.transform;
        }
        else
        {
            Destroy(gameObject);
        }
    }
    void OnDestroy()
    {
        // A destroyed duplicate leaves Instance to the first copy.
        if (s_initialHelp == this)
        {
            s_initialHelp = null;
        }
    }

    public void ShowHelp(HelpClip _clipRequested)
    {
        // If a lookup finds nothing, handFollow keeps its previous target; only the old-man clip
        // clears it.
        if(_clipRequested == HelpClip.Jump)
        {
            _anim.Play("HelpJump");
            if (InputManager.Instance)
            {
                handFollow = InputManager.Instance.jumpButton;
            }
        }
        else if(_clipRequested == HelpClip.Break)
        {
            _anim.Play("HelpBreak");

            InitialHelpBreak helpBreak = FindObjectOfType<InitialHelpBreak>();

            if (helpBreak)
            {
                handFollow = helpBreak.transform;
            }
        }
        else if(_clipRequested == HelpClip.OldMan)
        {
            _anim.Play("HelpFindOldMan");
            handFollow = null;
        }
        else if (_clipRequested == HelpClip.Move)
        {
            // Each Move request starts its own coroutine.
            StartCoroutine(ShowMoveHelp());
        }
    }

    public void Skip()
    {
        // The hand target is left as it was.
        _anim.Play("Idle");
    }

    private IEnumerator ShowMoveHelp()
    {
        do
        {
            yield return null;
        } while (!LevelManager.Instance || !LevelManager.Instance.gameStarted);

        _anim.Play("HelpHoldDevice");
        if (InputManager.Instance)
        {
            handFollow = InputManager.Instance.pad;
        }
        // The hold-device clip shows for 4.5 seconds before the move clip replaces it.
        yield return new WaitForSeconds(4.5f);

        _anim.Play("HelpMove");
    }

    void LateUpdate()
    {
        _position = _tCamera.position;
        _position.z = 0;

        transform.position = _position;

        if(handFollow != null)
        {
            // A target at (5,-3,10) puts the hand at (6.2,-4.2,0).
            handPosition = handFollow.position + handOffset;
            handPosition.z = 0;
            handPivot.position = handPosition;
        }
    }
}
