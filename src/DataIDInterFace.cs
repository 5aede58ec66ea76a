/*
 * Two generic contracts: one supplies a dictionary key, the other a group key.
 */
using UnityEngine;

public interface DataIDInterFace<T>
{
    T GetDictionaryKey();
}

public interface DataGroupIDInterFace<T>
{
    T GetGroupKey();
}
