/*
 * Runs the cannon-loading quick-time event. CheckIsCatapultIsCompleted does nothing until
 * gunpowderMaterial, cannonBallMaterial and fuseMaterial all report isSet; then it plays the
 * Cheering animation, locks the close button and mixes in the victory music. animCheeringCompleted
 * starts OnQTECompleted, which after 0.2 s hides this object, unlocks the close button and calls
 * cannonActionWhenCompleted. The animator is cached in OnEnable, so the check needs the object to
 * have been enabled first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CannonEvent : MonoBehaviour
{
    public enum CannonMaterials { Rope, Handle, CannonBall };

    /* Variables generales */
    public CloseQTEButton closeQteButtonScript;
    private bool isQTWCompleted = false;

    public QuickTimeEventManager.ActionWhenCompletedDelegate cannonActionWhenCompleted;

    [Header("Inside Cannon")]
    public GameObject gunpowderSiluetaCannonGO;
    public GameObject cannonBallSiluetaCannonGO;
    public GameObject fuseSiluetaCannonGO;

    [Header("Objects acquired")]
    public CannonQTEMaterial gunpowderMaterial;
    public CannonQTEMaterial cannonBallMaterial;
    public CannonQTEMaterial fuseMaterial;

    private LevelManager levelManagerScript;
    private Animator _animator;

    private IEnumerator OnQTECompleted()
    {
        isQTWCompleted = true;

        yield return new WaitForSeconds(.2f);
        gameObject.SetActive(false);
        closeQteButtonScript.isPressable = true;

        cannonActionWhenCompleted();
    }

    private void OnEnable()
    {
        if (levelManagerScript == null)
        {
            levelManagerScript = LevelManager.Instance;
        }

        if (_animator == null)
        {
            _animator = GetComponent<Animator>();
        }
    }

    public void CheckIsCatapultIsCompleted()
    {
        if (gunpowderMaterial.isSet && cannonBallMaterial.isSet && fuseMaterial.isSet)
        {
            // Layer -1 with normalized time 0 restarts Cheering from its first frame, even if it
            // is already playing.
            _animator.Play("Cheering", -1 , 0);
            closeQteButtonScript.isPressable = false;
            if (MusicManager.Instance)
            {
                MusicManager.Instance.MixMusic("VictoryQTE");
            }
        }
    }

    public void animCheeringCompleted()
    {
        StartCoroutine(OnQTECompleted());
    }
}
