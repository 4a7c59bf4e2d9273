/*
 * Serializable holder whose string list is created empty, so it is never null after construction.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ListWrapper
{
    public List<string> list;

    public ListWrapper()
    {
        list = new List<string>();
    }
}
