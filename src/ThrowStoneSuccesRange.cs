/*
 * On enable, places and sizes a target zone on the power bar, and tracks through 2D trigger enter
 * and exit whether the bar's fill currently overlaps it.
 */
using UnityEngine;

public class ThrowStoneSuccesRange : MonoBehaviour {
	
	public bool insideRange;
	
	[Range(0, 1)]
	public float rangePos = 0.7f;
	[Range(0, 1)]
	public float rangeSize = 0.2f;
	
	public Transform barTopPos;
	public Transform barBottomPos;
	public Transform fillCurrentTop;
	private float relativeMiddle;
	
	void OnEnable () {
		insideRange = false;

		float posY = MyUtils.ConvertValueToADifferentInterval(rangePos, 1, 0, barTopPos.position.y, barBottomPos.position.y);
		transform.position = new Vector3(transform.position.x, posY, transform.position.z);
		transform.localScale = new Vector3(transform.localScale.x, rangeSize, transform.localScale.z);
	}
	
	
	void OnTriggerEnter2D(Collider2D coll){
		insideRange = true;
	}
	
	void OnTriggerExit2D(Collider2D coll){
		insideRange = false;
	}

	public bool throwWasTooShort(){
		// A fill top below this zone's position counts as too short. The event tests insideRange
		// first, so this test only separates short throws from far ones.
		if(fillCurrentTop.position.y < transform.position.y){
			return true;
		}
		return false;
	}
}
