/*
 * Adds nothing to InGameObject, since its Start and Update bodies are empty.
 */
using UnityEngine;



public class Shell : InGameObject {
	
	void Start()
	{
		
	}

	
	void Update()
	{
		
	}
}
