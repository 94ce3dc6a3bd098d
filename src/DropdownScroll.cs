using UnityEngine;
using UnityEngine.UI;

public class DropdownScroll : MonoBehaviour {

	void Start ()
	{
	    ScrollRect scroll = GetComponent<ScrollRect>();

	    Dropdown drop = GetComponentInParent<Dropdown>();

	    // Maps dropdown index to a scroll position with 100 as the item count: index 25 gives
	    // 0.75, index 0 gives the top.
	    float scrollPos = 1 - ((float) drop.value/100);

        Debug.Log(scrollPos);

	    scroll.verticalNormalizedPosition = scrollPos;
	}
}
