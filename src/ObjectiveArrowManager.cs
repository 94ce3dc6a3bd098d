using UnityEngine;

/// <summary>
/// An arrow over the player that points to the current objective, such as the door the player
/// holds the key for. With no objective it hides.
/// </summary>
public class ObjectiveArrowManager : MonoBehaviour
{
    static private ObjectiveArrowManager s_objectiveArrowManager = null;

    public static ObjectiveArrowManager Instance
    {
        get { return s_objectiveArrowManager; }
    }

    public GameObject arrowGO;

    Transform objective;
    bool arrowVisible = true;

    void Awake()
    {
        s_objectiveArrowManager = this;
    }

    /// <summary>
    /// Null clears the objective.
    /// </summary>
    public void setNewObjectiveToPoint(Transform newObjective)
    {
        objective = newObjective;
    }

    /// <summary>
    /// Points to a closed door whose key the player holds, if there is one.
    /// </summary>
    public void pointToDoorIfAble()
    {
        foreach (Door door in FindObjectsOfType<Door>())
        {
            if (door.neededKey != Door.KeysType.None && door.ActivationRange.activeSelf && LevelManager.Instance.doesPlayerHasKey(door.neededKey))
            {
                setNewObjectiveToPoint(door.transform);
                return;
            }
        }
    }

    public void makeArrowInvisible()
    {
        arrowVisible = false;
    }

    public void makeArrowVisible()
    {
        arrowVisible = true;
    }

    void LateUpdate()
    {
        bool show = arrowVisible && objective != null && PlayerMovement.Instance != null;
        arrowGO.SetActive(show);
        if (show)
        {
            arrowGO.transform.position = PlayerMovement.Instance.objectiveArrowPos.position;
            arrowGO.transform.eulerAngles = new Vector3(0, 0, MyUtils.CalculateAngle(arrowGO.transform.position, objective.position));
        }
    }
}
