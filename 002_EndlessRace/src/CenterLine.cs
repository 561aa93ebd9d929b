/*
 * On reset, fills points with the children of a child named Center that are named 1, 2, 3 and
 * onward, stopping at the first missing number; points keeps its old value when none exist.
 */
using UnityEngine;
using System.Collections.Generic;

public class CenterLine : MonoBehaviour
{
    public Transform[] points;

    void Reset()
    {
        var point = gameObject.transform.Find("Center");

        if( point != null)
        {
            var list = new List<Transform>();

            Transform child;
            for(int i = 1; (child = point.Find(i.ToString())) != null; i++)
                list.Add(child);

            if( 0 != list.Count) 
            {
                points = new Transform[list.Count];

                for(int i = 0; i < list.Count; i++)
                points[i] = list[i];
            }
        }
    }
}
