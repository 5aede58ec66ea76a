/*
 * Runs a scene change as a state machine stepped by Update. StartLoadingScene enters
 * FadeOutToBlack, the black fader's alpha rises by deltaTime each frame until it passes 1, and
 * then Loading starts the async load coroutine. When the load finishes, the coroutine moves the
 * state to FadeInToWhite, which clears the fader in one frame and returns to Normal. For the start
 * and tutorial levels, pools and a background are also set up before loading, and a LevelControl
 * and the game music are set up after it.
 */
using UnityEngine;
using System.Collections;

public class SceneManager : UnitySingleton<SceneManager> 
{
    public enum LoadSceneState
    {
        FadeOutToBlack,
        Loading,
        FadeInToWhite,
        Normal
    }

    private LoadSceneState m_currentLoadSceneState = LoadSceneState.Normal;

    private float screenFaderAlpha = 0;

    private string m_currentLoadingSceneName = string.Empty;
    private bool m_isLoadingScene = false;

    public LoadSceneState CurrentLoadSceneState
    {
        get
        {
            return m_currentLoadSceneState;
        }
    }

    /// <summary>
    /// Holds the name most recently requested, set when loading begins rather than when it ends.
    /// </summary>
    public string CurrentSceneName
    {
        get 
        {
            return m_currentLoadingSceneName;
        }
    }

    void Start()
    {
        
    }

    void Update()
    {
        if (m_currentLoadSceneState == LoadSceneState.FadeOutToBlack)
        {
            UnitySingleton<UIManager>.Instance.BlackFader.SetAlpha(screenFaderAlpha);
            // Alpha is applied before it is raised, rising by 1 per second, so the fade takes
            // about one second whatever the frame rate.
            screenFaderAlpha = screenFaderAlpha + Time.deltaTime * 1f;

            if (screenFaderAlpha > 1f)
            {
                m_currentLoadSceneState = LoadSceneState.Loading;
            }
        }
        else if (m_currentLoadSceneState == LoadSceneState.Loading)
        {
            // The flag stays true while the coroutine runs, so the load starts only once even
            // though Loading lasts several frames.
            if (!m_isLoadingScene)
            {
                GameObjectPoolManager<CollectablesManager>.Instance.RecycleAllGameObjectsInScene();

                // Only the start and tutorial levels set up the pools and background: with
                // TestScene on, TestBackground is loaded, otherwise background 1.
                if (m_currentLoadingSceneName == UnitySingleton<GameManager>.Instance.StartLevelName || 
                    m_currentLoadingSceneName == UnitySingleton<GameManager>.Instance.TutorialLevelName)
                {
					GameObjectPoolManager<CollectablesManager>.Instance.Init();
					GameObjectPoolManager<EffectManager>.Instance.Init();

                    if(UnitySingleton<LevelManager>.Instance.TestScene)
                    {
						UnitySingleton<BackgroundManager>.Instance.LoadPicImmediately((ushort)UnitySingleton<LevelManager>.Instance.TestBackground);
                    }
                    else
                    {
                        UnitySingleton<BackgroundManager>.Instance.LoadPicImmediately(1);
                    }
                }

                StartCoroutine(loadScene(m_currentLoadingSceneName));
            }

        }
        else if (m_currentLoadSceneState == LoadSceneState.FadeInToWhite)
        {
            // The fade back is not gradual: alpha drops to 0 at once, and the stored alpha is
            // reset so the next fade-out starts from 0.
            UnitySingleton<UIManager>.Instance.BlackFader.SetAlpha(0);
            screenFaderAlpha = 0;
            m_currentLoadSceneState = LoadSceneState.Normal;

            if (m_currentLoadingSceneName == UnitySingleton<GameManager>.Instance.StartLevelName || 
                m_currentLoadingSceneName == UnitySingleton<GameManager>.Instance.TutorialLevelName)
            {
                InitLevelControl();
             
                AudioController.PlayBGM(ResourceCenter.Load("Sound/Music_Game") as AudioClip);
            }

            if (m_currentLoadingSceneName == "StartScreen")
            {
                AudioController.PlayBGM(ResourceCenter.Load("Sound/Music_Title") as AudioClip);
            }
        }
    }

    public void StartLoadingScene(string sceneName)
    {
        m_currentLoadSceneState = LoadSceneState.FadeOutToBlack;
        m_currentLoadingSceneName = sceneName;
    }

    /// <summary>
    /// Sets the flag before yielding, so Update does not start a second load while this one waits;
    /// after the load it moves to FadeInToWhite and tells ServerRequest the level was entered.
    /// </summary>
    IEnumerator loadScene(string sceneName)
    {
        m_isLoadingScene = true;
        yield return ResourceCenter.LoadLevelAsync(sceneName);

        m_currentLoadSceneState = LoadSceneState.FadeInToWhite;
        m_isLoadingScene = false;

        Debug.Log(sceneName + ": Loading complete");

        UnitySingleton<ServerRequest>.Instance.FinishEnterLevel();
    }

    /// <summary>
    /// Creates a new object carrying LevelControl and stores that component on GameManager as
    /// MainLevelControl.
    /// </summary>
    private void InitLevelControl()
    {
        Debug.Log("init level");
        GameObject go = new GameObject("LevelControl");
        UnitySingleton<GameManager>.Instance.MainLevelControl = go.AddComponent<LevelControl>();
    }

}
