/*
 * Keeps a serialized list of FindSet entries, each with one isFind flag, and visits every entry in
 * Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class EasyOmake
{
    private struct FindSet
    {
        public bool isFind;
    }
    [SerializeField]
    private List<FindSet> findSets;
    private void Awake()
    {
        findSets = findSets.ConvertAll(t => { t.isFind = false; return t; });
    }
}
