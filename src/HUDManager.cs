/*
 * Holds the level's HUD as a singleton: Awake stores the instance in a static field that Instance
 * returns, so other code reaches it without a reference. Its methods then only toggle the
 * renderers and objects wired into its fields: the first hearts up to the health value, a free key
 * slot found for a new key, catapult parts hidden by material, and the bombardment warning
 * switched on or off.
 */
using UnityEngine;

/// <summary>
/// The level's HUD: hearts, key slots, the catapult parts picked up and the bombardment warning.
/// </summary>
public class HUDManager : MonoBehaviour
{
    /// <summary>
    /// Null until an Awake runs, so Instance returns null before then.
    /// </summary>
    static private HUDManager s_hudManager = null;

    public static HUDManager Instance
    {
        get { return s_hudManager; }
    }

    [Header("Health")]
    [Tooltip("One heart per health point, in order")]
    public SpriteRenderer[] hearts;

    [Header("Keys")]
    [Tooltip("Empty slots are disabled")]
    public SpriteRenderer[] keySlots;

    [Header("Catapult")]
    public GameObject ropeGO;
    public GameObject handleGO;
    public GameObject cannonBallGO;
    public Transform ropeHudPos;
    public Transform handleHudPos;
    public Transform cannonBallHudPos;

    [Header("Bombardment")]
    public GameObject bombardWarningGO;

    void Awake()
    {
        // A second HUDManager waking replaces the first as Instance.
        s_hudManager = this;
    }

    /// <summary>
    /// Zero or less shows no heart.
    /// </summary>
    public void updateHealthHeart(int health)
    {
        for (int i = 0; i < hearts.Length; i++)
        {
            // For example, health 2 with five hearts shows indices 0 and 1 and hides 2 to 4;
            // health above hearts.Length shows them all.
            hearts[i].enabled = i < health;
        }
    }

    /// <summary>
    /// The first slot with no key; the last one when all are full.
    /// </summary>
    public SpriteRenderer getEmptyKeySpriteRenderer()
    {
        foreach (SpriteRenderer keySlot in keySlots)
        {
            if (!keySlot.enabled)
            {
                return keySlot;
            }
        }
        // An empty keySlots array throws here.
        return keySlots[keySlots.Length - 1];
    }

    public void activateBombardWarning()
    {
        bombardWarningGO.SetActive(true);
    }

    public void deactivateBombardWarning()
    {
        bombardWarningGO.SetActive(false);
    }

    public void hideCatapultElementFromUI(CannonEvent.CannonMaterials material)
    {
        // A material with no case here changes nothing.
        switch (material)
        {
            case CannonEvent.CannonMaterials.Rope:
                ropeGO.SetActive(false);
                break;
            case CannonEvent.CannonMaterials.Handle:
                handleGO.SetActive(false);
                break;
            case CannonEvent.CannonMaterials.CannonBall:
                cannonBallGO.SetActive(false);
                break;
        }
    }
}
