/*
 * Adds GetChildren to GameObject, returning only its direct children in transform order; a
 * childless object gives an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

static class ExtensionMethods
{
    public static List<GameObject> GetChildren(this GameObject go)
    {
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in go.transform)
        {
            children.Add(child.gameObject);
        }
        return children;
    }
}
