/*
 * Animates a LineRenderer along this object's child transforms, growing the line from the first
 * child toward each next one at drawSpeed units per second. Start gathers the children as vertices
 * and starts DrawRoute only when there are at least two. Each frame the head moves forward.
 * Distance left over after reaching a vertex carries into the next segment, and each vertex
 * reached adds a new line point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapRoute : MonoBehaviour
{
    public float drawSpeed = 1;

    List<Transform> vertices = new List<Transform>();

    Vector3 currentHead;

    LineRenderer lineRenderer;

    // Use this for initialization
    void Start ()
    {
        lineRenderer = this.GetComponent<LineRenderer>();
        lineRenderer.sortingLayerName = "GUI";

        for (int i=0 ; i < transform.childCount; i++)
        {
            vertices.Add(transform.GetChild(i));
        }

        if(vertices.Count > 1)
        {
            // Both points start at the first vertex: point 0 stays fixed there, and point 1 is the
            // moving head.
            lineRenderer.positionCount = 2;

            currentHead = vertices[0].localPosition;
            lineRenderer.SetPosition(0, currentHead);
            lineRenderer.SetPosition(1, currentHead);
            StartCoroutine(DrawRoute());
        }
    }

    IEnumerator DrawRoute()
    {
        bool routeEnded = false;
        bool iterEnded = false;
        int nextVertIndex = 1;

        Vector3 nextVert = Vector3.zero;

        if(vertices.Count > 1)
        {
            nextVert = vertices[1].localPosition;
        }
        
        float advance = 0;
        float distToNext = 0;

        do
        {
            ///Control de velocidad
            ///

            yield return null;

            // Distance to cover this frame; for example, drawSpeed 1 at 60 fps gives about 0.0167
            // units.
            advance = Time.deltaTime * drawSpeed;

            iterEnded = false;
            do
            {
                // The inner loop spends this frame's advance across as many segments as it
                // reaches. For example, an advance of 0.5 with 0.2 left lands on the vertex, then
                // moves 0.3 into the next segment.
                distToNext = Vector3.Distance(currentHead, nextVert);
                if (advance < distToNext)
                {
                    currentHead = Vector3.MoveTowards(currentHead, nextVert, advance);
                    lineRenderer.SetPosition(nextVertIndex, currentHead);
                    iterEnded = true;
                }
                else
                {
                    currentHead = nextVert;
                    lineRenderer.SetPosition(nextVertIndex, currentHead);
                    advance -= distToNext;
                    nextVertIndex++;
                    if (vertices.Count > nextVertIndex)
                    {
                        nextVert = vertices[nextVertIndex].localPosition;
                        // Adds a point at the vertex just reached so the next segment grows from
                        // there, while the earlier corners stay fixed.
                        lineRenderer.positionCount++;
                        lineRenderer.SetPosition(nextVertIndex, currentHead);
                    }
                    else
                    {
                        // The last vertex is reached, so both loops end and the coroutine
                        // finishes.
                        iterEnded = true;
                        routeEnded = true;
                    }
                }
            } while (iterEnded == false);
        } while (routeEnded == false);


    }
}
