using UnityEngine;

#if UNITY_PURCHASING
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
#endif

public class IAPManager : MonoBehaviour {

    public string AppleProductName;
    public string AndroidProductName;
}
