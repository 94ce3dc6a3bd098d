using UnityEngine;
using UnityEngine.UI;

#if UNITY_PURCHASING
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
#endif

public class IAPScreen : MonoBehaviour 
{
	public Text localPrice;
	public GameObject purchaseButton;
	
	public GameObject restoreButton;	// iOS only

	public Transform loadingIcon;

}
