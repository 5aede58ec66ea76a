/*
 * Keeps the root objects of the previous and current level, places each new current root at a
 * stored position and works out its goal x and length, and shifts both roots together by the same
 * amount. It also hands out two fixed sequences of scene names, tutorial and beginning, and picks
 * a random scene for the current difficulty from the SceneDebut table. Start waits until
 * GameManager reports the file version checked, then copies the SceneDebut and ObstacleDebut
 * tables and builds the per-background obstacle name map. SetLevelRootPos must come before
 * SetCurrentLevelRoot, because the root is moved to the stored position when it is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class LevelManager : UnitySingleton<LevelManager>
{
    private GameObject m_previousLevelRoot;                 // 上一个关卡的根
    private GameObject m_currentLevelRoot;                  // 当前关卡的根

    // tutorial scenes
    private string[] TutorialSceneNames = { "level_guide_1_2", "level_guide_1_3", "level_guide_1_4", "level_guide_1_5", "level_guide_1_6", "level_guide_1_7" };
    /// <summary>
    /// Starts at -1 so the first NextTutorialScene call returns element 0; ResetTutorialScene puts
    /// it back to -1.
    /// </summary>
    private int tutorialSceneNamesIndex = -1;
    private bool tutorialScenesDone = false;
    public bool TutorialSceneDone { get { return tutorialScenesDone; } }

    // begin scenes
    private string[] BeginningSceneNames = { "level_difficulty6_1", "level_difficulty6_2", "level_difficulty6_3", "level_difficulty6_4", "level_difficulty1_1" };
    private int beginningSceneNamesIndex = -1;
    private bool beginScenesDone = false;
    public bool BeginSceneDone { get { return beginScenesDone; } }

    public bool TestScene = false;
    public string TestSceneName = string.Empty;
    public int TestBackground = 1;

    private List<object> sceneDebutData = null;
    private List<object> obstacleDebutData = null;

    public GameObject PreviousLevelRoot { get { return m_previousLevelRoot; } }
    public GameObject CurrentLevelRoot { get { return m_currentLevelRoot; } }

    public float CurrentLevelLength
    {
        get;
        protected set;
    }

    public float GoalPosition
    {
        get;
        protected set;
    }

    /// <summary>
    /// Count of scene columns in a SceneDebut row; Random.Range with int bounds excludes the upper
    /// bound, so it yields 0 to 4, one per column sceneID01 to sceneID05.
    /// </summary>
    private int scenesPerDifficulty = 5;
    private byte m_levelDifficulty = 1;
    public byte LevelDifficulty
    {
        get
        {
            return m_levelDifficulty;
        }
    }

    public void SetLevelDifficulty(byte difficulty)
    {
        m_levelDifficulty = difficulty;
    }

    /// <summary>
    /// Advances the index before reading, and sets the done flag when the name returned is the last
    /// one: with six names, the sixth call returns index 5 and sets TutorialSceneDone.
    /// </summary>
    public string NextTutorialScene()
    {
        tutorialSceneNamesIndex++;
        // last scene is reached
        if (tutorialSceneNamesIndex == TutorialSceneNames.Length - 1)
        {
            tutorialScenesDone = true;
        }

        return TutorialSceneNames[tutorialSceneNamesIndex];
    }

    /// <summary>
    /// Same pattern as the tutorial sequence: with five names, the fifth call returns index 4 and
    /// sets BeginSceneDone.
    /// </summary>
    public string NextBeginScene()
    {
        beginningSceneNamesIndex++;
        // last scene is reached
        if (beginningSceneNamesIndex == BeginningSceneNames.Length - 1)
        {
            beginScenesDone = true;
        }

        return BeginningSceneNames[beginningSceneNamesIndex];
    }

    public void ResetBeginScene()
    {
        beginningSceneNamesIndex = -1;
        beginScenesDone = false;
    }

    public void ResetTutorialScene()
    {
        tutorialSceneNamesIndex = -1;
        tutorialScenesDone = false;
    }

    Vector3 m_currentLevelRootPos = Vector3.zero;

    /// <summary>
    /// Runs as a coroutine, checking again at the end of each frame until the version check is
    /// done; the null checks mean each table is copied at most once.
    /// </summary>
    IEnumerator Start()
    {
        while (!UnitySingleton<GameManager>.Instance.IsFileVersionChecked)
            yield return new WaitForEndOfFrame();

        if (sceneDebutData == null)
            sceneDebutData = new List<object>(DataTableManager.GetAllDataOfOneType(EnumDataTables.SceneDebut));

        // for obstacle debut
        if (obstacleDebutData == null)
        {
            obstacleDebutData = new List<object>(DataTableManager.GetAllDataOfOneType(EnumDataTables.ObstacleDebut));
        }

        initObstacleDebut(obstacleDebutData);
    }

    /// <summary>
    /// Mirrors the root names into string fields each frame; a missing or destroyed root gives
    /// "null", because Unity's bool conversion is false for both.
    /// </summary>
    void Update()
    {
        if (m_previousLevelRoot)
        {
            preLevelName = m_previousLevelRoot.name;
        }
        else
        {
            preLevelName = "null";
        }
        if (m_currentLevelRoot)
        {
            curLevelName = m_currentLevelRoot.name;
        }
        else
        {
            curLevelName = "null";
        }
    }

    public void SetLevelRootPos(Vector3 pos)
    {
        m_currentLevelRootPos = pos;
    }

    public void SetPreviousLevelRoot(GameObject go)
    {
        m_previousLevelRoot = go;        
    }

    /// <summary>
    /// Difficulty is capped at 5, so difficulty 8 looks up the row with ID 5; the random index then
    /// picks one of that row's five scene columns, and sceneID01 stays as the default.
    /// </summary>
    public string GetRandomSceneNameOfDifficulty()
    {
        byte difficulty = m_levelDifficulty;

        if (difficulty > 5)
            difficulty = 5;

        SceneDebutData data = (SceneDebutData)sceneDebutData.Find(delegate(object item) 
        {
            return ((SceneDebutData)item).ID == difficulty;
        });
        
        int randomID = UnityEngine.Random.Range(0, scenesPerDifficulty);
        string sceneName = data.sceneID01;
        switch (randomID)
        {
            case 0:
                sceneName = data.sceneID01;
                break;
            case 1:
                sceneName = data.sceneID02;
                break;
            case 2:
                sceneName = data.sceneID03;
                break;
            case 3:
                sceneName = data.sceneID04;
                break;
            case 4:
                sceneName = data.sceneID05;
                break;
        }
        return sceneName;
    }

    string preLevelName = "null";
    string curLevelName = "null";

    /// <summary>
    /// Moves the new root to the position from SetLevelRootPos, then uses the Goal's x when one is
    /// found: a root at x 10 with a goal at x 56 gives GoalPosition 56 and CurrentLevelLength 46.
    /// </summary>
    public void SetCurrentLevelRoot(GameObject go)
    {
        m_currentLevelRoot = go;

        if (m_currentLevelRoot != null)
        {
            m_currentLevelRoot.transform.position = m_currentLevelRootPos;
            Goal goal = HelpTools.GetComponentInChildren<Goal>(m_currentLevelRoot, true);
            if (goal != null)
            {
                GoalPosition = goal.transform.position.x;
                CurrentLevelLength = goal.transform.position.x - m_currentLevelRootPos.x;
            }
            else 
            {
                // With no Goal the level counts as LEVEL_LENGTH (46) units long from the root.
                GoalPosition = m_currentLevelRootPos.x + GameSetting.LEVEL_LENGTH;
                CurrentLevelLength = GameSetting.LEVEL_LENGTH;
            }
        }
    }

    /// <summary>
    /// Translates each existing root by the same vector so the two levels stay aligned;
    /// GoalPosition is not updated here.
    /// </summary>
    public void MoveLevelPosition(Vector3 moveValue)
    {
        if (m_previousLevelRoot != null)
        {
            m_previousLevelRoot.transform.Translate(moveValue);
        }

        if (m_currentLevelRoot != null)
        {
            m_currentLevelRoot.transform.Translate(moveValue);
        }
    }

    /// <summary>
    /// Outer key is a background ID; inner map goes from an obstacle ID, read from the row with ID
    /// 1, to the name in the same field of that background's row.
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> ObstacleMap = new Dictionary<string, Dictionary<string, string>>();

    /// <summary>
    /// For each background, walks the public fields of ObstacleDebutData except ID and backgroundID
    /// and pairs the ID-1 row's value with this row's value: if the ID-1 row holds "a" in a field
    /// and the background's row holds "b" there, the map gets bg → "a" → "b". Only the first row
    /// per background is used, empty keys are skipped, and for a repeated key the first field wins.
    /// </summary>
    private void initObstacleDebut(List<object> data)
    {
        if (data == null)
        {
            return;
        }

        ObstacleDebutData defaultData = (ObstacleDebutData)data.Find(delegate(object d)
        {
            return ((ObstacleDebutData)d).ID == 1;
        });

        foreach (ObstacleDebutData row in data)
        {
            if (!ObstacleMap.ContainsKey(row.backgroundID))
            {
                Dictionary<string, string> obstacleNames = new Dictionary<string, string>();

                foreach (FieldInfo field in typeof(ObstacleDebutData).GetFields())
                {
                    if (field.Name == "ID")
                        continue;
                    if (field.Name == "backgroundID")
                        continue;

                    string id = field.GetValue(defaultData) as string;
                    string value = field.GetValue(row) as string;

                    if (string.IsNullOrEmpty(id))
                        continue;

                    if (!obstacleNames.ContainsKey(id))
                    {
                        obstacleNames.Add(id, value);
                    }
                }

                ObstacleMap.Add(row.backgroundID, obstacleNames);
            }
        }
    }

    /// <summary>
    /// Returns an empty string when either the background or the obstacle ID is unknown.
    /// </summary>
    public string GetObstacleName(string backgroundID, string obstacleID)
    {
        string value = string.Empty;
        if (ObstacleMap.ContainsKey(backgroundID) && ObstacleMap[backgroundID].ContainsKey(obstacleID))
        {
            value = ObstacleMap[backgroundID][obstacleID];
        }

        return value;
    }
}
