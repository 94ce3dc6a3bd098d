/*
 * Deactivates the parent object of any projectile-tagged collider that enters its trigger.
 */
using UnityEngine;



public class ProjectileStopper : InGameObject {

	private void OnTriggerEnter2D(Collider2D coll) {
		if (coll.CompareTag(TagManager.TagProjectile)) {
			coll.transform.parent.gameObject.SetActive(false);
		}
	}
}
