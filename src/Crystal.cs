/*
 * Plays its Explode animation whenever the gem explosion event fires, subscribing only while
 * enabled.
 */
using UnityEngine;

public class Crystal : InGameObject {
    public Animator animator;

    void OnEnable () {
		LevelManager.GemExplosion += explode;	
	}

	void OnDisable () {
		LevelManager.GemExplosion -= explode;
	}
    
    public void explode() {
        animator.Play("Explode", -1, 0f);
    }
}
