using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A persistent pool of one kind of object; CollectablesManager and EffectManager are its kinds.
/// Objects are loaded from Resources under the kind's folder and marked with GameObjectInstance.
/// </summary>
public abstract class GameObjectPoolManager<T> : UnitySingleton<T> where T : GameObjectPoolManager<T>
{
    private GameObjectPool pool;
    private readonly HashSet<GameObject> loaded = new HashSet<GameObject>();

    protected abstract string ResourceFolder { get; }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Sets the pool up; calling it again keeps the pool and what it holds.
    /// </summary>
    public void Init()
    {
        if (pool == null)
        {
            pool = gameObject.AddComponent<GameObjectPool>();
        }
        pool.GameObjectLoadAction = Load;
    }

    private GameObject Load(string name)
    {
        GameObject prefab = ResourceCenter.Load(ResourceFolder + name) as GameObject;
        if (prefab == null)
        {
            return null;
        }
        GameObject go = Instantiate(prefab) as GameObject;
        GameObjectInstance instance = go.GetComponent<GameObjectInstance>() ?? go.AddComponent<GameObjectInstance>();
        instance.ID = name;
        loaded.Add(go);
        return go;
    }

    public GameObject GetGameObject(string name)
    {
        Init();
        return pool.GetGameObjectInstance(name);
    }

    public void RecycleGameObject(GameObject go)
    {
        Init();
        pool.RecycleInstance(go);
    }

    /// <summary>
    /// Takes back every object of this pool still out in the scene.
    /// </summary>
    public void RecycleAllGameObjectsInScene()
    {
        Init();
        loaded.RemoveWhere(go => go == null);
        foreach (GameObject go in loaded)
        {
            if (go.transform.parent != transform)
            {
                pool.RecycleInstance(go);
            }
        }
    }
}
