/*
 * Builds a dashed route from Image dashes placed along this object's child transforms, then shows
 * them all at once or one by one. Initialize runs once, from Awake or from the first ShowAll, and
 * spaces the dashes breakLength apart across every segment. StartAnimation enables the dashes in
 * order, one every drawStep seconds, and routeAnimationEnd reports when the last one is on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapRouteSprite : MonoBehaviour {


    public GameObject dashPrefab;
    public float breakLength = 0.4f;
    public float drawStep = 0.2f;
    float routeLength;
    bool animationEnd = false;
    Vector3 currentHead;

    List<Transform> vertices = new List<Transform>();

    List<Image> dashes = new List<Image>();
    /// <summary>
    /// Lets ShowAll call Initialize if it runs before Awake, so the dashes exist either way.
    /// </summary>
    bool isInitialized = false;

    void Awake()
    {
        if (!isInitialized)
        {
            Initialize();
        }
    }

    void Initialize()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            vertices.Add(transform.GetChild(i));
        }

        if (vertices.Count > 1)
        {
            float startOffset = 0;
            for (int i = 1; i < vertices.Count; i++)
            {
                Vector3 start = vertices[i - 1].position;
                Vector3 end = vertices[i].position;

                float length = Vector3.Distance(start, end);
                routeLength += length;
                Vector3 dir = end - start;
                // Turns each dash to point along its segment in the XY plane.
                float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

                float dashDistance;
                // The spacing carries across corners, with startOffset being how far into the next
                // segment the next dash falls. For example, length 1.0 and breakLength 0.4 place
                // dashes at 0, 0.4 and 0.8, and the next segment then starts at 0.2.
                for (dashDistance = startOffset; dashDistance < length; dashDistance += breakLength)
                {
                    GameObject dash = Instantiate(dashPrefab, Vector3.MoveTowards(start, end, dashDistance), Quaternion.Euler(0, 0, angle), transform);
                    dash.transform.position = Vector3.MoveTowards(start, end, dashDistance);
                    dashes.Add(dash.GetComponent<Image>());
                }
                startOffset = dashDistance - length;
            }
        }
        isInitialized = true;
    }

    public void StartAnimation()
    {
        StartCoroutine(DrawRoute());
    }

    public void ShowAll(bool visible = true)
    {
        if (!isInitialized)
        {
            Initialize();
        }
        for (int i = 0; i < dashes.Count; i++)
        {
            dashes[i].enabled = visible;
        }
    }

    IEnumerator DrawRoute()
    {
        animationEnd = false;

        for(int i= 0; i < dashes.Count;i++)
        {
            // The wait comes before each dash, so the first dash appears after drawStep seconds;
            // 10 dashes at 0.2 take 2 seconds in all.
            yield return new WaitForSeconds(drawStep);
            dashes[i].enabled = true;
        }
        animationEnd = true;
    }

    public bool routeAnimationEnd()
    {
        return animationEnd;
    }
}
