/*
 * Keyed pool of inactive GameObjects. RecycleInstance deactivates an object, parents it under the
 * pool and pushes it on a stack keyed by its GameObjectInstance ID. GetGameObjectInstance pops one
 * by name, or falls back to GameObjectLoadAction. A delayed recycle records a due time and enables
 * the component, so Update can return the object once Time.time passes that time; Update disables
 * the component again when nothing is pending. An object must carry a GameObjectInstance whose ID
 * matches the name later requested, or it is ignored on recycle and never handed out.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectPool : MonoBehaviour
{
    /// <summary>
    /// Called when no pooled instance is available; if it is unset, a request returns null.
    /// </summary>
    public delegate GameObject LoadAction(string name);
    public LoadAction GameObjectLoadAction;
    /// <summary>
    /// When true, releasing the pool also destroys the pooled objects; otherwise only the
    /// references are dropped.
    /// </summary>
    public bool DestroyPoolWhenClear = false;
    Dictionary<string, Stack<GameObject>> m_GameObjectInstances = new Dictionary<string, Stack<GameObject>>();

    Dictionary<GameObject, float> delayRecycle = new Dictionary<GameObject, float>();
    /// <summary>
    /// Collects due objects so that they are removed from delayRecycle after the loop, since
    /// removing entries while iterating a dictionary throws.
    /// </summary>
    List<GameObject> tempList = new List<GameObject>();

    void Start()
    {
        // Starts disabled, so Update only runs after a delayed recycle turns the component on.
        enabled = false;
    }

    void Update()
    {
        if (delayRecycle.Count > 0)
        {
            foreach (KeyValuePair<GameObject, float> kv in delayRecycle)
            {
                // The comparison is strict, so an object due exactly at the current time waits one
                // more frame.
                if (Time.time > kv.Value)
                {
                    tempList.Add(kv.Key);
                }
            }
            foreach (GameObject go in tempList)
            {
                delayRecycle.Remove(go);
                RecycleInstance(go);
            }
            tempList.Clear();
            if (delayRecycle.Count == 0)
            {
                enabled = false;
            }
        }
        else
        {
            enabled = false;
        }
    }


    public GameObject GetGameObjectInstance(string name)
    {
        // A popped instance is detached and activated here; an instance from the load action is
        // returned as the delegate made it, and null comes back when neither source supplies one.
        GameObject go = null;
        if (m_GameObjectInstances.ContainsKey(name))
        {
            if (m_GameObjectInstances[name].Count > 0)
            {
                go = m_GameObjectInstances[name].Pop();
                go.transform.parent = null;
                go.SetActive(true);
            }
            else
            {
                if (GameObjectLoadAction != null)
                {
                    go = GameObjectLoadAction(name);
                }
            }
        }
        else
        {
            if (GameObjectLoadAction != null)
            {
                go = GameObjectLoadAction(name);
            }
        }
        return go;
    }

    /// <summary>
    /// A second delayed recycle of the same object keeps the first due time. Example: Delay 2 at
    /// Time.time 10 gives a due time of 12, and the object is recycled in the first Update after
    /// 12.
    /// </summary>
    public void RecycleInstance(GameObject go, float Delay)
    {
        enabled = true;
        if (!delayRecycle.ContainsKey(go))
        {
            delayRecycle.Add(go, Time.time + Delay);
        }
    }

    public void RecycleInstance(GameObject go)
    {
        // Objects without a GameObjectInstance are left untouched and stay active.
        GameObjectInstance goi = go.GetComponent<GameObjectInstance>();
        if (goi == null)
            return;

        if (m_GameObjectInstances.ContainsKey(goi.ID))
        {
            go.transform.parent = this.transform;
            go.SetActive(false);
            m_GameObjectInstances[goi.ID].Push(go);
        }
        else
        {
            go.transform.parent = this.transform;
            go.SetActive(false);
            Stack<GameObject> instances = new Stack<GameObject>();
            instances.Push(go);

            m_GameObjectInstances.Add(goi.ID, instances);
        }
    }

    void ReleasePool()
    {
        foreach (KeyValuePair<string, Stack<GameObject>> kv in m_GameObjectInstances)
        {
            if (DestroyPoolWhenClear)
            {
                foreach (GameObject go in kv.Value)
                {
                    // Unity's bool check skips objects that were already destroyed elsewhere.
                    if (go)
                    {
                        Destroy(go);
                    }
                }
            }
            kv.Value.Clear();
        }
        m_GameObjectInstances.Clear();
    }

    void OnDestroy()
    {
        ReleasePool();
    }


    /// <summary>
    /// True only when at least one inactive instance waits under that name; a name the load action
    /// could still build returns false.
    /// </summary>
    public bool HasGameObjectInstance(string name)
    {
        if (m_GameObjectInstances.ContainsKey(name))
        {
            if (m_GameObjectInstances[name].Count > 0)
            {
                return true;
            }
        }
        return false;
    }
}
