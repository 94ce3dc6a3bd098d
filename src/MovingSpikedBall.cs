/*
 * Patrolling hazard that loops through positionToGo at movingSpeed, waits waitTime at each point
 * and plays a directional clip toward the next one. When the patrol is off, it can turn its clip
 * toward the player. Touching the player outside the sea deals one damage and stops the patrol for
 * half a second with hit particles. That half second is then charged against the next wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovingSpikedBall : InGameObject
{
    [Header("Parrot")]
    public float movingSpeed = 1f;
    public float waitTime = 1f;
    public List<Vector2> positionToGo = new List<Vector2>();
    public GameObject hitParticles;

    /// <summary>
    /// The index starts at 1 because Start already heads for the second point.
    /// </summary>
    private int _currentIndex = 1;
    private Vector2 _targetEndPatrol;
    private Vector2 _currentStartPatrol;

    private Vector2 _nextPosition = Vector2.zero;
    private Vector3 moveDirection;
    private Vector3 vectorZero = Vector3.zero;
    public bool patrolActive = true;

    public bool facePlayer;
    private Animator _animator;
    public enum FaceDirection { NO, NE, SO, SE, Nan }
    private FaceDirection currentFacing = FaceDirection.Nan;
    private Vector3 facingDirection = Vector3.zero;

    /// <summary>
    /// Counts down each frame; movement resumes once it reaches zero or below.
    /// </summary>
    private float currentWaitTime;

    /// <summary>
    /// Time lost to hits, subtracted from the next wait at a waypoint.
    /// </summary>
    private float currentWaitLag;
    private bool previousPatrolState;


    LevelManager levelManagerRef;
    // Use this for initialization
    void Start()
    {
        // With fewer than two points the object keeps its scene position and does not patrol.
        if (positionToGo.Count >= 2)
        {
            // The object snaps to the first point before patrolling, which sets its z to 0.
            transform.position = positionToGo[0];
            _currentStartPatrol = positionToGo[0];
            _targetEndPatrol = positionToGo[1];
        }

        _animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (levelManagerRef == null)
        {
            levelManagerRef = LevelManager.Instance;
        }

        // While patrolling or paused, the facePlayer branch below never runs; it only turns toward
        // the player when the patrol is off or there are fewer than two points.
        if (patrolActive && positionToGo.Count >= 2 && levelManagerRef.playerState != LevelManager.PlayerState.PAUSE)
        {
            // A PAUSE state sends control to the else branch, so during a pause the object stands
            // still and, with facePlayer set, turns toward the player.
            currentWaitTime -= Time.deltaTime;
            if (currentWaitTime <= 0)
            {
                //Calculamos la direccion a recorrer y nos movemos hacia ella
                moveDirection.x = _targetEndPatrol.x - transform.position.x;
                moveDirection.y = _targetEndPatrol.y - transform.position.y;
                // Direction is recomputed each frame from the current position, so each step is
                // movingSpeed times the frame time along a unit vector.
                moveDirection.Normalize();

                transform.position += movingSpeed * Time.deltaTime * moveDirection;

                //Si hemos llegado al siguiente objetivo calculamos el siguiente punto de patrulla
                if (Vector3.Distance(transform.position, _targetEndPatrol) <= 0.2f)
                {
                    // Arrival means coming within 0.2 of the target, measured in 3D with the
                    // target at z 0.
                    changeToNextDestination();

                }
            }

        }
        else if (facePlayer)
        {
            facingDirection.x = PlayerMovement.Instance.transform.position.x - transform.position.x;
            facingDirection.y = PlayerMovement.Instance.transform.position.y - transform.position.y;
            facingDirection.Normalize();

            MyUtils.CartesiansQuadrants quad = MyUtils.CalculateAngleQuadrant(MyUtils.CalculateAngle(Vector3.zero, facingDirection));

            // currentFacing stops the clip from restarting every frame; a clip plays only when the
            // quadrant changes.
            if (quad == MyUtils.CartesiansQuadrants.FIRST && currentFacing != FaceDirection.NE)
            {
                currentFacing = FaceDirection.NE;
                _animator.Play("ParrotFlyNoreste", -1, 0);
            }
            else if(quad == MyUtils.CartesiansQuadrants.SECOND && currentFacing != FaceDirection.NO)
            {
                currentFacing = FaceDirection.NO;
                _animator.Play("ParrotFlyNoroeste", -1, 0);
            } else if (quad == MyUtils.CartesiansQuadrants.THIRD && currentFacing != FaceDirection.SO)
            {
                currentFacing = FaceDirection.SO;
                _animator.Play("ParrotFlySuroeste", -1, 0);
            }
            else if (quad == MyUtils.CartesiansQuadrants.FOURTH && currentFacing != FaceDirection.SE)
            {
                currentFacing = FaceDirection.SE;
                _animator.Play("ParrotFlySureste", -1, 0);
            }
        }
    }


    void changeToNextDestination()
    {
        if (positionToGo.Count <= 1)
            return;

        _currentIndex++;
        // Wraps the index: with three points, the targets go 1, 2, 0, 1.
        if (_currentIndex == positionToGo.Count)
        {
            _currentIndex = 0;
        }

        _targetEndPatrol = positionToGo[_currentIndex];
        // Hit time is paid from this wait. With waitTime 1 and lag 0.5, the object waits 0.5. With
        // lag 1.5, it waits 0 and carries 0.5 to the next waypoint.
        currentWaitTime = waitTime - currentWaitLag;
        if (currentWaitTime < 0)
        {
            currentWaitLag = -currentWaitTime;
            currentWaitTime = 0;
        }
        else
        {
            currentWaitLag = 0;
        }

        // The direction is taken from the arrival spot to the new target.
        playCorrespondingAnimation();

    }

    void playCorrespondingAnimation()
    {
        Vector3 dir = Vector3.zero;
        dir.x = _targetEndPatrol.x - transform.position.x;
        dir.y = _targetEndPatrol.y - transform.position.y;
        dir.Normalize();
        MyUtils.CartesiansQuadrants quad = MyUtils.CalculateAngleQuadrant(MyUtils.CalculateAngle(Vector3.zero, dir));
        // Unlike the face-player branch, this restarts the clip at every waypoint, even when the
        // direction repeats.
        switch (quad)
        {
            case MyUtils.CartesiansQuadrants.FIRST:
                _animator.Play("ParrotFlyNoreste", -1, 0);
                break;
            case MyUtils.CartesiansQuadrants.SECOND:
                _animator.Play("ParrotFlyNoroeste", -1, 0);
                break;
            case MyUtils.CartesiansQuadrants.THIRD:
                _animator.Play("ParrotFlySuroeste", -1, 0);
                break;
            case MyUtils.CartesiansQuadrants.FOURTH:
                _animator.Play("ParrotFlySureste", -1, 0);
                break;
        }
    }
    public void AddNewPositionToGo(Vector3 pos)
    {
        // The z of pos is dropped when it is stored as a Vector2.
        positionToGo.Add(pos);
    }




    public override void OnPlayerEnter()
    {
        // At sea this returns before the base call, so IsActive and the help bubble stay unchanged
        // and no damage is dealt.
        if (LevelManager.Instance.playerState == LevelManager.PlayerState.ON_SEA)
            return;

        base.OnPlayerEnter();
        StartCoroutine(playerHit());
        MusicManager.PlayEffect("parrot attack");
        MusicManager.PlayEffect("pain");
        // Each entry deals one point of damage.
        PlayerMovement.Instance.GetComponent<PlayerCombat>().PlayerTakesDamage(1, false);
    }

    IEnumerator playerHit()
    {
        // The previous state is restored rather than set to true, so a patrol that was off stays
        // off. A hit while the particles of another are still on keeps the state saved before it.
        if (!hitParticles.activeSelf)
        {
            previousPatrolState = patrolActive;
        }
        patrolActive = false;
        hitParticles.SetActive(true);

        // Each hit adds half a second, even when hits overlap.
        currentWaitLag += 0.5f;

        yield return new WaitForSeconds(0.5f);
        hitParticles.SetActive(false);
        patrolActive = previousPatrolState;
    }


    void OnDrawGizmosSelected()
    {
        if (positionToGo.Count >= 2)
        {
            for (int i = 0; i < positionToGo.Count; i++)
            {
                if (i == 0)
                {
                    // Green marks the segment leaving the first point; the last segment closes the
                    // loop back to it.
                    Gizmos.color = Color.green;
                }
                else
                {
                    Gizmos.color = Color.blue;
                }

                int nextIndex = i + 1;
                if (nextIndex == positionToGo.Count)
                {
                    nextIndex = 0;
                }



                Gizmos.DrawLine(positionToGo[i], positionToGo[nextIndex]);

            }
        }
    }
}
