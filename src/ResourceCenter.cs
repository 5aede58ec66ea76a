/*
 * Central loader for game assets and keeper of scene bundles, run as one persistent MonoBehaviour.
 * Synchronous loads first check a cache of weak references keyed by name and otherwise fall back
 * to Resources. File-backed loads map a resource name to a path under the persistent data folder,
 * using the file list read from the local update info. A coroutine drains queued asynchronous
 * requests one at a time, reads asset bundles through WWW, and notifies the callbacks registered
 * for each name. Scene bundles are loaded before a level is opened and held until they are removed
 * or cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;
using FileListInfoGenerator;
using Object = UnityEngine.Object;

public class ResourceCenter : MonoBehaviour
{
    #region 游戏文件路径

    #region 本地文件路径

    //编辑器下的加载路径
    private const string EDITOR_GAMEFILE_PATH = "Assets/GameFile";

    #endregion


    #region 网络文件路径

    #endregion
    #endregion
    #region 游戏文件扩展名

    //协议
    public const string PROTOCOL_FILE = "file:///";

    /// <summary>
    /// xml文件
    /// </summary>
    public const string DIR_XML = "xml/";
    /// <summary>
    /// 保存最新资源服务器列表
    /// </summary>
    public const string FILENAME_XML_FILESERVERLIST = "filehostlist";
    /// <summary>
	/// 远程新的UpdateInfo.xml的名称
    /// </summary>
    public const string FILENAME_XML_UPDATEINFO = "update_info";
    /// <summary>
	/// 本地新的UpdateInfo.xml的相对路径
    /// </summary>
    public const string FILEPATH_XML_UPDATEINFO = "xml/update_info.xml";

    /// <summary>
    /// 防止 预下载 误判
    /// </summary>
	private static string DefaultUpdateURL = "http://203.0.113.10/GameFiles/com.example.speedrunning/android/";
    /// <summary>
    /// Built once at class initialisation from the persistent data path; LoadFileList reads the
    /// file list from here.
    /// </summary>
    public static string LocalUpdateInfoPath = Application.persistentDataPath + Path.DirectorySeparatorChar + "update_info.xml";//new UpdateInfo.xml下载到本地的实际路径
    /// <summary>
    /// GetFilePath appends a record's RelatedPath directly to this root without adding a separator,
    /// so relative paths must begin with one.
    /// </summary>
    public static string LocalGameFilePath = Application.persistentDataPath + Path.DirectorySeparatorChar + "GameFile";//本地数据目录的根目录

    /// <summary>
    /// Captured once at class initialisation, so later changes that InitialInstance makes to
    /// DefaultUpdateURL do not reach it.
    /// </summary>
    public static readonly string AssetbundleUrl = DefaultUpdateURL;//将本地静态变量指向游戏中部署的静态UpdateURL变量

    /// <summary>
    /// assetbundle
    /// </summary>
    public const string EXT_ASSETBUNDLE = ".unity3d";

    /// <summary>
    /// json
    /// </summary>
    public const string EXT_JSON = ".mp4";

    /// <summary>
    /// bytes
    /// </summary>
    public const string EXT_BYTES = ".bytes";
    /// <summary>
    /// asset
    /// </summary>
    public const string EXT_ASSET = ".asset";
    /// <summary>
    /// xml
    /// </summary>
    public const string EXT_XML = ".xml";


    /// <summary>
    /// Keyed by lower-cased file name; LoadFileList fills it, and GetFilePath and GetFileSize read
    /// it, so every file lookup fails before LoadFileList has run.
    /// </summary>
    private static Dictionary<string, FileInfoData> _fileInfoData = new Dictionary<string, FileInfoData>();
    private static Dictionary<string, AssetBundle> _sharedAsset = new Dictionary<string, AssetBundle>();
    /// <summary>
    /// Scene bundles are keyed by lower-cased scene name and stay loaded so their scenes remain
    /// loadable until RemoveSceneAssetBundle or ClearSceneAssetBundle unloads them.
    /// </summary>
    private static Dictionary<string, AssetBundle> _sceneAsset = new Dictionary<string, AssetBundle>();

    /// <summary>
    /// The first Awake sets this; a later copy of the component destroys itself.
    /// </summary>
    private static ResourceCenter instance;
    private static LevelDesignSource _levelDesignSource = LevelDesignSource.FromResource;
    private static GameFileSource _gameFileSource = GameFileSource.FromResource;

    #endregion

    #region Property
    public static GameFileSource FileSource
    {
        get 
        { 
            return _gameFileSource; 
        }
    }

    /// <summary>
    /// 没有网络 or 版本一致 != 更新
    /// </summary>
    public static bool IsNeedToUpdate
    {
        get
        {
            return false;
        }
    }

    public static int UpdatingFileCount
    {
        get
        {
            return ResourceUpdater.UpdatingFileCount;
        }
    }

    public static bool IsUpdating
    {
        get { return ResourceUpdater.IsUpdating; }
    }
    #endregion

    #region Constructor And Destructor

    public static void InitialInstance(string url)
    {
        // The given URL replaces the default only when files come from asset bundles; otherwise it
        // is ignored.
        if (FileSource == GameFileSource.FromAssetbundle)
        {
            DefaultUpdateURL = url;
        }
        InitialInstance();
    }

    public static void InitialInstance()
    {
        // The base URL is made to end with a separator so that names can be appended; a base
        // ending in a folder name gets Path.DirectorySeparatorChar added.
        if (!DefaultUpdateURL.EndsWith("\\") && !DefaultUpdateURL.EndsWith("/"))
        {
            DefaultUpdateURL += Path.DirectorySeparatorChar;
        }

        // Awake runs during AddComponent and sets instance, so the singleton exists by the time
        // this call returns.
        if (instance == null)
        {
            GameObject asyncLoader = new GameObject(typeof(ResourceCenter).ToString());
            asyncLoader.AddComponent<ResourceCenter>();
        }
    }
    #endregion

	#region Unity Method

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			// The object is kept across scene loads so coroutines started on it survive a level
			// change.
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			// Only the duplicate component is removed; its GameObject stays.
			DestroyImmediate(this);
		}
	}

	void OnDestroy()
	{ //防止Crash
		if (Loading)
			StopAllCoroutines ();
	}
	#endregion

	#region Public Method

    public static Coroutine Instance_StartCoroutine(System.Collections.IEnumerator routine)
    {
        if (instance != null)
        {
            // Static code starts its coroutines through the singleton; without an instance the
            // error is logged and null is returned.
            return instance.StartCoroutine(routine);
        }
        else
        {
            Debug.LogError("Instance_StartCoroutine Error, instance is null");
        }

        return null;
    }

    public static void ClearAll()
    {
        // This drops only the weak-reference map; Resources.UnloadUnusedAssets then frees assets
        // that are no longer referenced elsewhere.
        resourcesCache.Clear();
        Resources.UnloadUnusedAssets();
    }

    public static void ClearSharedAsset()
    {
        foreach (AssetBundle ab in _sharedAsset.Values)
        {
            if (ab != null)
            {
                // Unload(true) also destroys objects already loaded from the bundle.
                ab.Unload(true);
            }
        }
        _sharedAsset.Clear();
    }
    #endregion

    #region Local Method
    public static UnityEngine.Object LoadFromResources(string resourcesPath)
    {
        // Cache keys are the lower-cased file name without folder or extension, so paths ending in
        // the same name share one entry; e.g. Prefabs/Role/Hero and Other/hero both map to hero.
        Object existResource = GetResourceFromCache(resourcesPath);
        if (existResource != null)
        {
            return existResource;
        }

        Object resource = Resources.Load(resourcesPath);
        //当加载Sprite时出现Bug,Resources.Load返回的不是Sprite而是Texture2D
		if (resource is Texture)
        {
            Object sprite = Resources.Load(resourcesPath, typeof(Sprite));
            if (sprite != null)
            {
                resource = sprite;
            }
        }

        // Only assets that were found are cached; because the reference is weak the asset can
        // still be collected, and GetResourceFromCache then drops the dead entry.
        if (resource != null)
        {
            //暂且不必CacheLimit
            resourcesCache[System.IO.Path.GetFileNameWithoutExtension(resourcesPath).ToLower()] = new System.WeakReference(resource);
        }

        return resource;
    }

    public static UnityEngine.Object LoadFromResources(string resourcesPath, Type type)
    {
        Object existResource = GetResourceFromCache(resourcesPath);
        if (existResource != null)
        {
            return existResource;
        }

        Object resource = Resources.Load(resourcesPath, type);
        // Unlike the untyped overload, this stores an entry even when nothing was found; such a
        // dead entry is removed on the next lookup.
        resourcesCache[System.IO.Path.GetFileNameWithoutExtension(resourcesPath).ToLower()] = new System.WeakReference(resource);
        return resource;
    }

    public static T LoadFromResources<T>(string resourcesPath) where T : UnityEngine.Object
    {
        Object existResource = GetResourceFromCache(resourcesPath);
        // The cached object is used only if it is a T; otherwise Resources is asked for a T and
        // the entry is overwritten.
        if ((existResource as T) != null)
        {
            return existResource as T;
        }

        Object resource = Resources.Load<T>(resourcesPath);
        resourcesCache[System.IO.Path.GetFileNameWithoutExtension(resourcesPath).ToLower()] = new System.WeakReference(resource);

        return resource as T;
    }
    /// <summary>
    /// Shared by every load path; the values are weak so the cache alone does not keep assets in
    /// memory.
    /// </summary>
    private static Dictionary<string, WeakReference> resourcesCache = new Dictionary<string, WeakReference>();

    private static Object GetResourceFromCache(string resourceName)
    {
        resourceName = System.IO.Path.GetFileNameWithoutExtension(resourceName).ToLower();
        // A name that is empty after stripping, such as a path ending in a separator, returns null
        // without touching the cache.
        if (string.IsNullOrEmpty(resourceName))
        {
            return null;
        }
        WeakReference @ref;
        // A destroyed Unity object that the collector has not yet reclaimed is still returned
        // here, but callers compare it equal to null and load it again.
        if (resourcesCache.TryGetValue(resourceName, out @ref) && @ref.IsAlive)
        {
            return @ref.Target as UnityEngine.Object;
        }
        else if (@ref != null && !@ref.IsAlive)
        {
            resourcesCache.Remove(resourceName);
        }

        return null;
    }

    private static void LoadLocalAssetBundleIntoCache(string resourceName)
    {
        if (string.IsNullOrEmpty(resourceName)) return;

        AssetBundle bundle = LoadLocalAssetBundle(resourceName);

        // The main asset is cached under the lower-cased requested name only when no entry exists
        // for it, so an existing entry, even a dead one, is left in place.
        if (bundle != null && bundle.mainAsset != null)
        {
            if (!resourcesCache.ContainsKey(resourceName.ToLower()))
            {
                resourcesCache.Add(resourceName.ToLower(), new System.WeakReference(bundle.mainAsset));
            }
            UnityEngine.Object[] materialArray = bundle.LoadAll(typeof(Material));
            foreach (Material material in materialArray)
            {
                if (material.shader)
                {
                    // Each material's shader is replaced by the shader Shader.Find returns for the
                    // same name.
                    material.shader = Shader.Find(material.shader.name);
                }
            }
            // Unload(false) frees the bundle but keeps the main asset and the materials that were
            // loaded from it.
            bundle.Unload(false);
        }
    }

    private static AssetBundle LoadLocalAssetBundle(string resourceName)
    {
        string filePath = GetFilePath(resourceName);
        if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
        {
            // The whole file is read into memory and the bundle is built synchronously; a name
            // missing from the file list or from disk gives null.
            return AssetBundle.CreateFromMemoryImmediate(File.ReadAllBytes(filePath));
        }
        else
        {
            return null;
        }
    }
    #endregion

    #region Synchronize Method
    /// <summary>
    /// The cache is checked first, then LoadFromResources, which checks the cache again before it
    /// calls Resources.
    /// </summary>
    public static UnityEngine.Object Load(string resourceName)
    {
        Object existResource = GetResourceFromCache(resourceName);
        if (existResource != null)
        {
            return existResource;
        }
        return LoadFromResources(resourceName);
    }

    /// <summary>
    /// Follows the same path as Load: the cache first, then Resources.
    /// </summary>
    public static UnityEngine.Object LoadFromAssetDatabase(string resourceName)
    {
        UnityEngine.Object existItem = GetResourceFromCache(resourceName);
        if (existItem != null)
        {
            return existItem;
        }
        return LoadFromResources(resourceName);
    }

    public static void LoadSharedAssetBundle(string resourceName)
    {
    }

    public static string LoadText(string resourcePath)
    {
        // This bypasses the cache, and a missing asset or one that is not text gives an empty
        // string.
        TextAsset textAsset = Resources.Load(resourcePath) as TextAsset;

        if (textAsset != null)
        {
            return textAsset.text;
        }
        else
        {
            return string.Empty;
        }
    }

    private static string LoadLocalText(string resourceName)
    {
        if (string.IsNullOrEmpty(resourceName)) return string.Empty;
        // Only the bare file name is looked up, so any folder or extension in the argument is
        // ignored.
        resourceName = System.IO.Path.GetFileNameWithoutExtension(resourceName);


        string filePath = GetFilePath(resourceName);
        if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
        {
            return File.ReadAllText(filePath,Encoding.UTF8);
        }
        else
        {
            return string.Empty;
        }
    }

    #endregion

	#region Asynchronise Method (Local Resource)

    public static void LoadAsync(string resourceName, System.Action<string, int, UnityEngine.Object> callBack)
    {
    }

    public static void LoadAsync(string resourceName, System.Action<string, int, UnityEngine.Object> callBack, int tag)
    {
    }

    /// <summary>
    /// Pending requests keyed by lower-cased name, each holding the callbacks to notify; an entry
    /// is removed once its callbacks are notified or once its load fails.
    /// </summary>
    private Dictionary<string, List<CallBackTagPair>> asyncLoadRequire = new Dictionary<string, List<CallBackTagPair>>();

    private void StartAsyncLoad(string resourceName, System.Action<string, int, UnityEngine.Object> callBack, int tag)
    {
        if (string.IsNullOrEmpty(resourceName))
        {
            return;
        }
        // Names are lower-cased so that requests differing only in case share one entry and one
        // load.
        resourceName = resourceName.ToLower();
		CallBackTagPair callBackPair = new CallBackTagPair(callBack, tag);

        List<CallBackTagPair> callBacks;
        // A new entry starts with this callback, so the Contains check below does not add it
        // twice; the same delegate and tag repeated for a pending name is also ignored through
        // CallBackTagPair equality.
        if (!asyncLoadRequire.TryGetValue(resourceName, out callBacks))
        {
            callBacks = new List<CallBackTagPair>();
            callBacks.Add(callBackPair);
            asyncLoadRequire.Add(resourceName, callBacks);
        }

        if (!callBacks.Contains(callBackPair))
        {
            callBacks.Add(callBackPair);
        }
        // Only one drain coroutine runs at a time, and later requests join the queue it is already
        // working through.
        if (!asyncLoading)
        {
            StartCoroutine(AsyncLoading());
        }
    }
	private const int LOADING_COUNT = 3;
    private bool Loading = false;
    private bool asyncLoading = false;
    private IEnumerator AsyncLoading()
    {
        asyncLoading = true;
		yield return null;//确保异步加载函数返回时loading已经被置为true	

		// No request is served while ResourceUpdater reports that an update is in progress.
		while (IsUpdating)
		{
			yield return null;
		}

        while (asyncLoadRequire.Count > 0)
        {
            string rName = string.Empty;
            // This takes whichever key the dictionary enumerates first, so the order in which
            // pending names are served is not defined.
            foreach (string n in asyncLoadRequire.Keys)
            {
                rName = n;
                break;
            }
            Object resource = GetResourceFromCache(rName);

            // Cached assets are reported straight away, and the request is done.
            if (resource != null)
            {
                SendAsyncLoadCallBack(rName, resource);
                continue;
            }
            
            string filePath = GetFilePath(rName);
            // GetFilePath returns an empty string for a name that is not in the file list, which
            // leaves only the protocol prefix.
            filePath = PROTOCOL_FILE + filePath;
            WWW www = new WWW(filePath);
            yield return www;
            
            // The cache is checked again after the wait because another load may have filled it
            // during the yield.
            resource = GetResourceFromCache(rName);
            if (resource != null)
            {
                SendAsyncLoadCallBack(rName, resource);
            }
            else
            {
                if (string.IsNullOrEmpty(www.error))
                {
                    if (www.assetBundle != null)
                    {
                        resource = www.assetBundle.mainAsset;
                        // The main asset is cached under its own lower-cased name, which may
                        // differ from the requested key.
                        if (resource != null && !resourcesCache.ContainsKey(resource.name.ToLower()))
                        {
                            resourcesCache.Add(resource.name.ToLower(), new System.WeakReference(resource));
                        }

                        UnityEngine.Object[] materialArray = www.assetBundle.LoadAll(typeof(Material));
                        foreach (Material material in materialArray)
                        {
                            if (material.shader)
                            {
                                material.shader = Shader.Find(material.shader.name);
                            }
                        }
                        // Unload(false) keeps the main asset and the materials alive after the
                        // bundle data is freed.
                        www.assetBundle.Unload(false);
                    }
                }
                else
                {
                    Debug.LogWarning(www.error);
                }

                // When neither the cache nor the file gives an asset, the request is dropped.
                if (resource != null)
                {
                    SendAsyncLoadCallBack(rName, resource);
                }
                else
                {
                    // The entry is removed without calling any callback, so requesters are not
                    // told that the load failed.
                    asyncLoadRequire.Remove(rName);
                }
            }
        }

        // The flag is cleared once the queue is empty, so the next StartAsyncLoad starts a new
        // drain.
        asyncLoading = false;
    }

    private void SendAsyncLoadCallBack(string resourceName, Object resource)
    {
        resourceName = resourceName.ToLower();
        List<CallBackTagPair> callBacks;
        if (asyncLoadRequire.TryGetValue(resourceName, out callBacks))
        {
            foreach (CallBackTagPair cb in callBacks)
            {
                // The Equals(null) check skips callbacks whose target is a destroyed Unity object,
                // which compares equal to null even though the reference is not; static callbacks
                // have no target and run.
                if(cb.CallBack != null && (cb.CallBack.Target == null || !cb.CallBack.Target.Equals(null)))
                {
                    cb.CallBack(resourceName, cb.Tag, resource);
                }
            }
            // The entry is removed after its callbacks have run, which ends that request.
            asyncLoadRequire.Remove(resourceName);
        }
    }

    #endregion
    #region Asynchronise Method (Web Resource)
    public static Coroutine AsyncLoadSharedAssetBundle(string resourceName, System.Action<string,int> callBack,int tag)
    {
        return null;
    }

    private IEnumerator AsyncLoadSharedAssetBundle_Coroutine(string resourceName,System.Action<string,int> callBack,int tag)
    {
        // Waits for the shared-bundle coroutine to finish, then calls back unless the target is a
        // destroyed Unity object.
        yield return StartCoroutine(AsyncLoadSharedAssetBundle_Coroutine(resourceName));
        if(callBack != null && (callBack.Target == null || !callBack.Target.Equals(null)))
        {
            callBack(resourceName, tag);
        }
    }

    public static IEnumerator AsyncLoadSharedAssetBundle_Coroutine(string resourceName)
    {
        yield return null;
    }
    #endregion
    #region 更新文件
    public static void StartUpdate()
    {
    }

    private void UpdateFinished()
    {
        //修复DataTable
        DataTableManager.Instance.ReloadAllData();
        // The method removes itself from ResourceUpdater after reloading the data tables, so it
        // runs once per registration.
        ResourceUpdater.DelFinishAction(new System.Action(this.UpdateFinished));
    }

    #endregion

    #region 读取资源文件相关

    /// <summary>
    /// 读取资源列表
    /// </summary>
	public static void LoadFileList()
	{
        // A fresh dictionary replaces the old one, so if the file is missing the list stays empty
        // and every path lookup fails.
        _fileInfoData = new Dictionary<string, FileInfoData>();
        if (File.Exists(LocalUpdateInfoPath))
        {
            string xmlContent = File.ReadAllText(LocalUpdateInfoPath, Encoding.UTF8);
            FileInfoData[] infoArray = DataUtility.DeserializeObject<FileInfoData[]>(xmlContent);
            foreach (FileInfoData info in infoArray)
            {
                // Records marked Lost are skipped, and when names repeat without regard to case
                // the first record is kept.
                if(info.FileState == eFileDataState.Lost) continue;
                if (!_fileInfoData.ContainsKey(info.Name.ToLower()))
                {
                    _fileInfoData.Add(info.Name.ToLower(), info);
                }
            }
        }
	}

	/// <summary>
    /// 根据文件名获取在本地存储的地址
	/// </summary>
	/// <param name="resourceName">File Name</param>
	private static string GetFilePath(string resourceName)
	{
        FileInfoData fileInfo;
        if (_fileInfoData.TryGetValue(resourceName.ToLower(), out fileInfo))
        {
            // Example: a record whose RelatedPath is /xml/a.xml maps to LocalGameFilePath followed
            // directly by /xml/a.xml.
            return LocalGameFilePath + fileInfo.RelatedPath;
        }

        return string.Empty;
	}

    public static Int64 GetFileSize(string resourceName)
    {
        FileInfoData fileInfo;
        if (_fileInfoData.TryGetValue(resourceName.ToLower(), out fileInfo))
        {
            return fileInfo.Size;
        }
        // Unknown names report a size of 0.
        return 0;
    }
    #endregion

    #region Load Level
    public static void LoadLevel(string name)
    {
        // The bundle is loaded first so that a scene packed in it can be opened; scenes Unity can
        // already load need no bundle.
        LoadSceneAssetBundle(name);
        Application.LoadLevel(name.ToLower());
    }

    public static void LoadLevelAdditive(string name)
    {
        LoadSceneAssetBundle(name);
        Application.LoadLevelAdditive(name.ToLower());
    }

    public static Coroutine LoadLevelAsync(string name)
    {
        // Makes sure the singleton exists before it is used to run the coroutine.
        if (instance == null)
        {
            InitialInstance();
        }
        return Instance_StartCoroutine(LoadLevelAsync_Coroutine(name));
    }

    public static IEnumerator LoadLevelAsync_Coroutine(string name)
    {
        // Waits for the scene bundle, then asks Unity to load the level by its lower-cased name.
        yield return Instance_StartCoroutine(LoadSceneAssetBundleAsync(name));
        yield return Application.LoadLevelAsync(name.ToLower());
    }

    public static Coroutine LoadLevelAdditiveAsync(string name)
    {
        if (instance == null)
        {
            InitialInstance();
        }
        return Instance_StartCoroutine(LoadLevelAdditiveAsync_Coroutine(name));
    }

    public static IEnumerator LoadLevelAdditiveAsync_Coroutine(string name)
    {
        yield return Instance_StartCoroutine(LoadSceneAssetBundleAsync(name));
        yield return Application.LoadLevelAdditiveAsync(name.ToLower());
    }

    private static void LoadSceneAssetBundle(string name)
    {
        Debug.Log("LoadSceneAssetBundle : " + name);
        name = name.ToLower();
        // Scenes that are already loadable, such as those in the build, need no bundle.
        if (Application.CanStreamedLevelBeLoaded(name))
        {
            return;
        }
        // A bundle already held for this name is reused, and a failed load adds nothing.
        if(!_sceneAsset.ContainsKey(name))
        {
            AssetBundle ab = LoadLocalAssetBundle(name);
            if (ab != null)
            {
                _sceneAsset.Add(name, ab);
            }
        }
    }

    private static IEnumerator LoadSceneAssetBundleAsync(string name)
    {
        name = name.ToLower();
        if (Application.CanStreamedLevelBeLoaded(name))
        {
            yield break;
        }
        if (!_sceneAsset.ContainsKey(name))
        {
            string filePath = GetFilePath(name);
            filePath = PROTOCOL_FILE + filePath;
            WWW www = new WWW(filePath);
            yield return www;

            // ContainsKey is checked again after the wait because another call may have added the
            // same scene meanwhile.
            if (string.IsNullOrEmpty(www.error) && !_sceneAsset.ContainsKey(name))
            {
                _sceneAsset.Add(name, www.assetBundle);
            }
            else
            {
                Debug.LogError(www.error);
            }
        }
    }

    public static void ClearSceneAssetBundle()
    {
        foreach (AssetBundle ab in _sceneAsset.Values)
        {
            if (ab)
            {
                // Unload(true) also destroys the objects loaded from each bundle.
                ab.Unload(true);
            }
        }
        _sceneAsset.Clear();
    }

    public static void RemoveSceneAssetBundle(string name)
    {
        AssetBundle bundle;
        // The name is lower-cased to match the keys the load methods store.
        if (_sceneAsset.TryGetValue(name.ToLower(), out bundle))
        {
            bundle.Unload(true);
            _sceneAsset.Remove(name.ToLower());
        }
    }

    #endregion
}

/// <summary>
/// 封装委托和数值的键值对
/// </summary>
internal struct CallBackTagPair
{
    /// <summary>
    /// Called with the lower-cased resource name, the stored tag and the loaded asset.
    /// </summary>
    public System.Action<string, int, UnityEngine.Object> CallBack;
	public int Tag;

    public CallBackTagPair(System.Action<string, int, Object> callBack, int tag)
    {
        this.CallBack = callBack;
        this.Tag = tag;
    }

    public override bool Equals(object obj)
    {
        if (obj is CallBackTagPair)
        {
            CallBackTagPair other = (CallBackTagPair)obj;
            // Pairs match when their delegates are equal, meaning the same method and target, and
            // their tags are equal; this lets StartAsyncLoad ignore a duplicate request.
            return object.Equals(CallBack,other.CallBack) && this.Tag.Equals(other.Tag);
        }
        else
        {
            return base.Equals(obj);
        }
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
