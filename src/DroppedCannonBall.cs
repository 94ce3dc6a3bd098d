/*
 * Cannon ball pickup: on player entry it records the CannonBall material with LevelManager, hides
 * its own pivote, and flies the HUD cannon ball icon from this object's position toward its HUD
 * slot before destroying itself.
 */
using System.Collections;
using UnityEngine;

public class DroppedCannonBall : InGameObject
{
    public GameObject pivote;

    public override void OnPlayerEnter()
    {
        base.OnPlayerEnter();
        StartCoroutine(moveMaterialToUI());
    }

    IEnumerator moveMaterialToUI()
    {
        LevelManager.Instance.pickupCannonQTEMaterial(CannonEvent.CannonMaterials.CannonBall);
        pivote.SetActive(false);
        HUDManager.Instance.cannonBallGO.SetActive(true);
        Transform targetIndicatorTransform = HUDManager.Instance.cannonBallGO.transform;
        targetIndicatorTransform.position = gameObject.transform.position;

        // The target is read again every frame so the icon follows the slot if it moves; at 60 fps
        // a step is about 0.17 local units, and the loop ends within 0.02 units.
        Vector2 target = HUDManager.Instance.cannonBallHudPos.localPosition;
        while (Vector2.Distance(targetIndicatorTransform.localPosition, target) >= 0.02f)
        {
            target = HUDManager.Instance.cannonBallHudPos.localPosition;

            float step = 10 * Time.deltaTime;
            targetIndicatorTransform.localPosition = Vector3.MoveTowards(targetIndicatorTransform.localPosition, target, step);
            yield return null;
        }
        destroy();
    }

    public void destroy()
    {
        if (PlayerMovement.Instance.ObjectsEntered.Contains(this))
        {
            PlayerMovement.Instance.ObjectsEntered.Remove(this);
        }
        Destroy(this.gameObject);
    }
}
