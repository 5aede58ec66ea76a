/*
 * Runs an in-game tutorial as a linear state machine of thirty step objects kept in a list and
 * walked by index. StartTutorial resets the scene and enters the first step. After that, Update
 * forwards each frame to the current step, and a step moves on by calling NextStep, which exits it
 * and enters the next one in the list. Steps share the manager's state: a stack of pause requests
 * that drives Time.timeScale, the set of shown tutorial buttons, and a record of the last object
 * the player reached. Most steps alternate between a paused step that shows a dialogue and a
 * running step that waits for the player to come near something.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialManager : UnitySingleton<TutorialManager>
{
    /// <summary>
    /// Prompt passed as given to the shared message box when the player asks to leave, unlike the
    /// yes and no labels, which are read through DataTableManager.
    /// </summary>
    private const string LeaveGameHint = "確認要離開遊戲嗎？";

    /// <summary>
    /// True from StartTutorial until EndTutorial; while false, Update skips the current step
    /// entirely.
    /// </summary>
    private bool m_IsInTutorial = false;
    public bool IsInTutorial
    {
        get { return m_IsInTutorial; }
    }

    private TutorialStateBase _currentState;
    public TutorialStateBase CurrentState
    {
        get { return _currentState; }
    }

    /// <summary>
    /// Index into AllSteps of the active step; StartTutorial resets it to 0 and only NextStep
    /// increments it.
    /// </summary>
    private int currentStep;

    /// <summary>
    /// These buttons are dereferenced directly by FocusButton, UnFocusButton and UnFocusAllButtons,
    /// so each has to be assigned in the inspector.
    /// </summary>
    [SerializeField]
    private UIButton SpeedBoostButton;
    [SerializeField]
    private UIButton JumpButton;
    [SerializeField]
    private UIButton SlideButton;
    [SerializeField]
    private UIButton SkillButton;
    [SerializeField]
    private UIButton GamePauseButton;
    /// <summary>
    /// Optional panel; every use checks it first, so an unassigned panel just means nothing is
    /// shown or hidden.
    /// </summary>
    [SerializeField]
    private GameObject pauseUI;

    private UIButton currentFocusButton;

    private Transform initialButtonParent;
    private Transform focusParent;

    /// <summary>
    /// Last object a waiting step detected; later steps compare new hits against it so the object
    /// that ended one step does not end the next one at once.
    /// </summary>
    private GameObject currentObstacle;

    /// <summary>
    /// Each value selects the serialized button field of the same name in FocusButton and
    /// UnFocusButton.
    /// </summary>
    public enum FocusButtonType
    {
        SpeedBoostButton,
        JumpButton,
        SlideButton,
        SkillButton,
        GamePauseButton
    }

    /// <summary>
    /// Step instances are built once in Start and reused on every run, so per-run values such as
    /// timers have to be reset in each step's Enter.
    /// </summary>
    private List<TutorialStateBase> AllSteps = new List<TutorialStateBase>();

    /// <summary>
    /// Holds one entry per PauseTime call not yet undone; time runs again only when ResumeTime has
    /// popped the last entry, so a step pause and a pause-button pause can overlap.
    /// </summary>
    private Stack<bool> pauseStatus = new Stack<bool>();
    private bool tutorialPause;

    // Use this for initialization
    void Start ()
    {
        // StartTutorial indexes AllSteps[0], so it depends on this having run first.
        InitAllSteps();

        // Reads the dialogue UI from UIManager, so that singleton must already exist when Start
        // runs.
        focusParent = UnitySingleton<UIManager>.Instance.TutorialDialogueUI.transform;
    }

    void Update()
    {
        // Outside the tutorial no step logic runs, even though EndTutorial leaves a state
        // assigned.
        if (!m_IsInTutorial)
        {
            return;
        }

        if (_currentState != null)
        {
            // Waiting steps poll here every frame and call NextStep themselves when their
            // condition is met.
            _currentState.Update(UnitySingleton<TutorialManager>.Instance);
        }
    }

    private void InitAllSteps()
    {
        // Clearing first keeps the list at thirty entries if this runs again.
        AllSteps.Clear();
        // Insertion order is play order: NextStep moves to the next index, so a step added here
        // runs right after the one before it.
        TutorialStateBase step = new TutorialStep_1();
        AllSteps.Add(step);

        step = new TutorialStep_2();
        AllSteps.Add(step);

        step = new TutorialStep_3();
        AllSteps.Add(step);

        step = new TutorialStep_4();
        AllSteps.Add(step);

        step = new TutorialStep_5();
        AllSteps.Add(step);

        step = new TutorialStep_6();
        AllSteps.Add(step);

        step = new TutorialStep_7();
        AllSteps.Add(step);

        step = new TutorialStep_8();
        AllSteps.Add(step);

        step = new TutorialStep_9();
        AllSteps.Add(step);

        step = new TutorialStep_10();
        AllSteps.Add(step);

        step = new TutorialStep_11();
        AllSteps.Add(step);

        step = new TutorialStep_12();
        AllSteps.Add(step);

        step = new TutorialStep_13();
        AllSteps.Add(step);

        step = new TutorialStep_14();
        AllSteps.Add(step);

        step = new TutorialStep_15();
        AllSteps.Add(step);

        step = new TutorialStep_16();
        AllSteps.Add(step);

        step = new TutorialStep_17();
        AllSteps.Add(step);

        step = new TutorialStep_18();
        AllSteps.Add(step);

        step = new TutorialStep_19();
        AllSteps.Add(step);

        step = new TutorialStep_20();
        AllSteps.Add(step);
        
        step = new TutorialStep_21();
        AllSteps.Add(step);

        step = new TutorialStep_22();
        AllSteps.Add(step);

        step = new TutorialStep_23();
        AllSteps.Add(step);

        step = new TutorialStep_24();
        AllSteps.Add(step);

        step = new TutorialStep_25();
        AllSteps.Add(step);

        step = new TutorialStep_26();
        AllSteps.Add(step);

        step = new TutorialStep_27();
        AllSteps.Add(step);

        step = new TutorialStep_28();
        AllSteps.Add(step);

        step = new TutorialStep_29();
        AllSteps.Add(step);

        step = new TutorialStep_30();
        AllSteps.Add(step);
    }

    /// <summary>
    /// Starts a run from the first step; because currentStep is reset and the steps are reused, it
    /// can be called again for a later run.
    /// </summary>
    public void StartTutorial()
    {
        m_IsInTutorial = true;

        // The scene is reset before step one, whose Enter loads the tutorial level.
        UnitySingleton<LevelManager>.Instance.ResetTutorialScene();

        currentStep = 0;
        _currentState = AllSteps[currentStep];
        // Only Enter is called here; no Exit runs for a state left from an earlier run.
        _currentState.Enter(UnitySingleton<TutorialManager>.Instance);
    }

    public void EndTutorial()
    {
        // The flag is cleared first so Update stops driving the step while it exits.
        m_IsInTutorial = false;

        // Re-reads the step at currentStep, which is the one last entered, and exits it; for the
        // final step that Exit also stores completion in PlayerPrefs.
        _currentState = AllSteps[currentStep];
        _currentState.Exit(UnitySingleton<TutorialManager>.Instance);
    }

    public void PauseTime()
    {
        // Each call adds one entry: two PauseTime calls need two ResumeTime calls before time runs
        // again.
        tutorialPause = true;
        pauseStatus.Push(tutorialPause);
        // With timeScale 0, Time.deltaTime is 0, so the timer steps and time-scaled movement stand
        // still.
        Time.timeScale = 0;
    }

    /// <summary>
    /// Undoes one PauseTime and sets timeScale from what is left on the stack.
    /// </summary>
    public void ResumeTime()
    {
        bool pauseFlag = false;
        // An extra ResumeTime on an empty stack pops nothing and simply lets time run.
        if (pauseStatus.Count > 0)
        {
            pauseFlag = pauseStatus.Pop();
        }

        // Example: a step pause followed by the pause button leaves two entries; unpausing pops
        // one, one remains, so time stays at 0 until the step's own resume pops the last.
        if (pauseStatus.Count > 0)
        {
            tutorialPause = true;
            Time.timeScale = 0;
        }
        else
        {
            tutorialPause = false;
            Time.timeScale = 1;
        }
    }

    public void NextStep()
    {        
        Debug.Log("next step");
        // The index is incremented before indexing, so the step at the new index is the one
        // entered.
        ++currentStep;
        ChangeState(AllSteps[currentStep]);
    }

    void ChangeState(TutorialStateBase state)
    {
        // Exit runs before the swap so the old step can hide its dialogue or button before the new
        // step shows its own.
        _currentState.Exit(UnitySingleton<TutorialManager>.Instance);

        _currentState = state;

        _currentState.Enter(UnitySingleton<TutorialManager>.Instance);
    }

    /// <summary>
    /// Replaces the state without calling Exit or Enter on either step.
    /// </summary>
    void SetCurrentState(TutorialStateBase state)
    {
        _currentState = state;
    }

    public void FocusButton(FocusButtonType btnType)
    {
        // Maps the enum to its field; UnFocusButton repeats the same mapping.
        UIButton uiButton = null;
        switch(btnType)
        {
            case FocusButtonType.SpeedBoostButton:
                uiButton = SpeedBoostButton;
                break;

            case FocusButtonType.JumpButton:
                uiButton = JumpButton;
                break;

            case FocusButtonType.SlideButton:
                uiButton = SlideButton;
                break;

            case FocusButtonType.SkillButton:
                uiButton = SkillButton;
                break;

            case FocusButtonType.GamePauseButton:
                uiButton = GamePauseButton;
                break;
        }

        // Focusing only activates the button's GameObject, which stays active until UnFocusButton
        // or UnFocusAllButtons deactivates it.
        uiButton.gameObject.SetActive(true);
    }

    public void UnFocusButton(FocusButtonType btnType)
    {
        UIButton uiButton = null;
        switch (btnType)
        {
            case FocusButtonType.SpeedBoostButton:
                uiButton = SpeedBoostButton;
                break;

            case FocusButtonType.JumpButton:
                uiButton = JumpButton;
                break;

            case FocusButtonType.SlideButton:
                uiButton = SlideButton;
                break;

            case FocusButtonType.SkillButton:
                uiButton = SkillButton;
                break;

            case FocusButtonType.GamePauseButton:
                uiButton = GamePauseButton;
                break;
        }

        uiButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Deactivates all five tutorial buttons at once, as done when the player leaves mid-tutorial.
    /// </summary>
    public void UnFocusAllButtons()
    {
        SpeedBoostButton.gameObject.SetActive(false);
        JumpButton.gameObject.SetActive(false);
        SlideButton.gameObject.SetActive(false);
        SkillButton.gameObject.SetActive(false);
        GamePauseButton.gameObject.SetActive(false);
    }

    public void SetCurrentObstacle(GameObject ob)
    {
        // Stored by reference, and the detection steps compare later hits against this object.
        currentObstacle = ob;
    }

    public bool IsCurrentObstacle(GameObject go)
    {
        // Identity check: true only for the very object recorded, not for another object built
        // from the same prefab.
        return currentObstacle == go;
    }

    public bool IsSameTypeObstacle(GameObject go)
    {
        // Compares names instead of identity, so two different objects with equal names count as
        // the same type; step 11 uses this to wait for a differently named obstacle.
        return currentObstacle.name == go.name;
    }

    public void PauseButtonClick()
    {
        // Pushes onto the same stack as the step pauses, so pausing during a paused step adds a
        // second entry.
        PauseTime();

        if (pauseUI)
        {
            pauseUI.gameObject.SetActive(true);
        }
    }

    public void UnpauseButtonClick()
    {
        // Pops only one entry; if a step pause is still on the stack, time stays stopped after the
        // panel closes.
        ResumeTime();

        if (pauseUI)
        {
            pauseUI.gameObject.SetActive(false);
        
        }
    }

    public void LeaveButtonClick()
    {
        // The yes and no labels come from the string table; LeaveComfirm is handed over as a
        // callback, and the remaining callback argument is null.
        SharedMsgUI.Instance.ShowMsg(LeaveGameHint, DataTableManager.GetString(StringIdConst.YesStringId),
            DataTableManager.GetString(StringIdConst.NoStringId), LeaveComfirm, null);
    }

    /// <summary>
    /// Runs when leaving is confirmed: it hides the panel, dialogue and buttons, then leaves the
    /// stage.
    /// </summary>
    private void LeaveComfirm()
    {
        if (pauseUI)
        {
            pauseUI.gameObject.SetActive(false);
        }

        // Dropping every pause entry lets the next run start with an empty stack; timeScale itself
        // is not changed here.
        pauseStatus.Clear();
        UnitySingleton<UIManager>.Instance.HideTutorialDialogue();
        UnFocusAllButtons();
        UnitySingleton<GameManager>.Instance.MainLevelControl.LeaveStage(0f);
    }
}

/// <summary>
/// Base for each tutorial step: the manager calls Enter when a step becomes current, Update every
/// frame while the tutorial runs, and Exit just before the next step's Enter. The default bodies do
/// nothing, so each step overrides only what it needs.
/// </summary>
public class TutorialStateBase
{
    /// <summary>
    /// Each step sets this in Enter, so it stays empty until the step has been entered once.
    /// </summary>
    public string StateName = string.Empty;

    public virtual void Enter(TutorialManager manager)
    {

    }

    public virtual void Update(TutorialManager manager)
    {

    }

    public virtual void Exit(TutorialManager manager)
    {

    }
}

/// <summary>
/// Loads the tutorial level on entry; its Update is empty, so this step never calls NextStep
/// itself.
/// </summary>
public class TutorialStep_1 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_1";

        UnitySingleton<GameManager>.Instance.ChangeToScene("level_guide_1_1");
    }

    public override void Update(TutorialManager manager)
    {
    }

    public override void Exit(TutorialManager manager)
    {
    }
}

/// <summary>
/// Dialogue steps show a string-table entry by index and hide it in Exit; index 0 is used here, and
/// each later dialogue step uses the next index.
/// </summary>
public class TutorialStep_2 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_2";

        UnitySingleton<UIManager>.Instance.ShowTutorialDialogue(DataTableManager.GetString(StringIdConst.TutorialStringIds[0]), 1.0f);
    }

    public override void Update(TutorialManager manager)
    {
    }

    public override void Exit(TutorialManager manager)
    {
        UnitySingleton<UIManager>.Instance.HideTutorialDialogue();
    }
}

public class TutorialStep_3 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_3";

        UnitySingleton<UIManager>.Instance.ShowTutorialDialogue(DataTableManager.GetString(StringIdConst.TutorialStringIds[1]), 1.0f);
    }

    public override void Update(TutorialManager manager)
    {
    }

    public override void Exit(TutorialManager manager)
    {
        UnitySingleton<UIManager>.Instance.HideTutorialDialogue();
    }
}

public class TutorialStep_4 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_4";

        // Unlike steps 2 and 3, no second argument is passed to ShowTutorialDialogue here.
        UnitySingleton<UIManager>.Instance.ShowTutorialDialogue(DataTableManager.GetString(StringIdConst.TutorialStringIds[2]));

        UnitySingleton<UIManager>.Instance.ShowGuideArrow(false, false, 131, 88);

        // Shows the speed boost button without pausing time; step 5 hides it again.
        manager.FocusButton(TutorialManager.FocusButtonType.SpeedBoostButton);
    }

    public override void Update(TutorialManager manager)
    {
    }

    public override void Exit(TutorialManager manager)
    {
        UnitySingleton<UIManager>.Instance.HideTutorialDialogue();
    }
}

public class TutorialStep_5 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_5";

        // Step 4 pushed no pause, so unless the pause button added an entry, this finds an empty
        // stack and just sets timeScale to 1.
        manager.ResumeTime();
        manager.UnFocusButton(TutorialManager.FocusButtonType.SpeedBoostButton);
        UnitySingleton<UIManager>.Instance.ShowTutorialButtonMask();
    }

    public override void Update(TutorialManager manager)
    {
    }

    public override void Exit(TutorialManager manager)
    {
    }
}

public class TutorialStep_6 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_6";

        // Pushes the pause that step 7 pops; from here on, most pausing steps pair with a resuming
        // step after them.
        manager.PauseTime();

        UnitySingleton<UIManager>.Instance.ShowTutorialDialogue(DataTableManager.GetString(StringIdConst.TutorialStringIds[3]), 1.0f);
    }

    public override void Update(TutorialManager manager)
    {
    }

    public override void Exit(TutorialManager manager)
    {
        UnitySingleton<UIManager>.Instance.HideTutorialDialogue();
    }
}

public class TutorialStep_7 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_7";

        manager.ResumeTime();

        UnitySingleton<UIManager>.Instance.ShowTutorialButtonMask();
    }

    public override void Update(TutorialManager manager)
    {
        GameObject player = UnitySingleton<GameManager>.Instance.MainLevelControl.Player;
        // Bit mask for the single layer named "ObstacleCreater", so the raycast ignores every
        // other layer.
        int mask = 1 << LayerMask.NameToLayer("ObstacleCreater");
        // Casts 2 units along +x from the player's position, so it hits only an object on that
        // layer within 2 units ahead.
        RaycastHit2D hitObstacle = Physics2D.Raycast(player.transform.position, Vector2.right, 2.0f, mask);
        if (hitObstacle)
        {
            // Recording the hit lets step 9 ignore this same object once it begins raycasting.
            manager.SetCurrentObstacle(hitObstacle.collider.gameObject);
            manager.NextStep();
        }
    }

    public override void Exit(TutorialManager manager)
    {
    }
}

public class TutorialStep_8 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_8";

        // Time stops as soon as step 7 detects the obstacle, with the jump button shown.
        manager.PauseTime();

        UnitySingleton<UIManager>.Instance.ShowTutorialDialogue(DataTableManager.GetString(StringIdConst.TutorialStringIds[4]));

        UnitySingleton<UIManager>.Instance.ShowGuideArrow(false, false, -430, -200);

        manager.FocusButton(TutorialManager.FocusButtonType.JumpButton);
    }

    public override void Update(TutorialManager manager)
    {
    }

    public override void Exit(TutorialManager manager)
    {
        UnitySingleton<UIManager>.Instance.HideTutorialDialogue();
    }
}

public class TutorialStep_9 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_9";

        manager.ResumeTime();

        // Hides the jump button again as soon as time resumes.
        manager.UnFocusButton(TutorialManager.FocusButtonType.JumpButton);


        UnitySingleton<UIManager>.Instance.ShowTutorialButtonMask();
    }

    public override void Update(TutorialManager manager)
    {
        GameObject player = UnitySingleton<GameManager>.Instance.MainLevelControl.Player;
        int mask = 1 << LayerMask.NameToLayer("ObstacleCreater");
        RaycastHit2D hitObstacle = Physics2D.Raycast(player.transform.position, Vector2.right, 2.0f, mask);
        // If the object step 7 recorded is still inside the ray when this step starts, the
        // identity check keeps it from advancing at once.
        if (hitObstacle && !manager.IsCurrentObstacle(hitObstacle.collider.gameObject))
        {
            manager.SetCurrentObstacle(hitObstacle.collider.gameObject);
            manager.NextStep();
        }
    }

    public override void Exit(TutorialManager manager)
    {
    }
}

public class TutorialStep_10 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_10";

        manager.PauseTime();

        UnitySingleton<UIManager>.Instance.ShowTutorialDialogue(DataTableManager.GetString(StringIdConst.TutorialStringIds[5]));

        UnitySingleton<UIManager>.Instance.ShowGuideArrow(true, false, 420, -200);

        // The slide button stays shown through steps 11 to 15 and is hidden in step 16.
        manager.FocusButton(TutorialManager.FocusButtonType.SlideButton);
    }

    public override void Update(TutorialManager manager)
    {
    }

    public override void Exit(TutorialManager manager)
    {
        UnitySingleton<UIManager>.Instance.HideTutorialDialogue();
    }
}

public class TutorialStep_11 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_11";

        manager.ResumeTime();


        UnitySingleton<UIManager>.Instance.ShowTutorialButtonMask();
    }

    public override void Update(TutorialManager manager)
    {
        GameObject player = UnitySingleton<GameManager>.Instance.MainLevelControl.Player;
        int mask = 1 << LayerMask.NameToLayer("ObstacleCreater");
        RaycastHit2D hitObstacle = Physics2D.Raycast(player.transform.position, Vector2.right, 2.0f, mask);
        // Advances only for an obstacle whose name differs from the recorded one; another object
        // with the same name as the last obstacle does not count.
        if (hitObstacle && !manager.IsSameTypeObstacle(hitObstacle.collider.gameObject))
        {
            manager.SetCurrentObstacle(hitObstacle.collider.gameObject);
            manager.NextStep();
        }
    }

    public override void Exit(TutorialManager manager)
    {
    }
}

public class TutorialStep_12 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_12";

        manager.PauseTime();

        UnitySingleton<UIManager>.Instance.ShowTutorialDialogue(DataTableManager.GetString(StringIdConst.TutorialStringIds[6]));

        // Shows the arrow only; the slide button from step 10 is still the one shown.
        UnitySingleton<UIManager>.Instance.ShowGuideArrow(true, false, 420, -200);
    }

    public override void Update(TutorialManager manager)
    {
    }

    public override void Exit(TutorialManager manager)
    {
        UnitySingleton<UIManager>.Instance.HideTutorialDialogue();
    }
}

public class TutorialStep_13 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_13";

        manager.ResumeTime();

        UnitySingleton<UIManager>.Instance.ShowTutorialButtonMask();
    }

    public override void Update(TutorialManager manager)
    {
        GameObject player = UnitySingleton<GameManager>.Instance.MainLevelControl.Player;
        // Switches from a raycast to an overlap test on the Default layer, which the tag and name
        // checks below then filter.
        int mask = 1 << LayerMask.NameToLayer("Default");
        // OverlapCircle returns one collider, so if several overlap the 4-unit circle, only that
        // one is checked on this frame.
        Collider2D detect = Physics2D.OverlapCircle(player.transform.position, 4.0f, mask);
        if (detect)
        {
            // All three must hold: an object not yet recorded, tagged "Obstacle", whose name
            // contains "enemy_atk".
            if (!manager.IsCurrentObstacle(detect.gameObject) && detect.gameObject.tag == "Obstacle" && detect.name.Contains("enemy_atk"))
            {
                manager.SetCurrentObstacle(detect.gameObject);
                manager.NextStep();
            }
        }
    }

    public override void Exit(TutorialManager manager)
    {
    }
}

public class TutorialStep_14 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_14";

        manager.PauseTime();

        UnitySingleton<UIManager>.Instance.ShowTutorialDialogue(DataTableManager.GetString(StringIdConst.TutorialStringIds[7]));

        UnitySingleton<UIManager>.Instance.ShowGuideArrow(false, false, -430, -200);

        // Shows the jump button again for the new obstacle; step 15 hides it.
        manager.FocusButton(TutorialManager.FocusButtonType.JumpButton);
    }

    public override void Update(TutorialManager manager)
    {
    }

    public override void Exit(TutorialManager manager)
    {
        UnitySingleton<UIManager>.Instance.HideTutorialDialogue();
    }
}

public class TutorialStep_15 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_15";

        manager.ResumeTime();

        UnitySingleton<UIManager>.Instance.ShowTutorialButtonMask();

        manager.UnFocusButton(TutorialManager.FocusButtonType.JumpButton);
    }

    public override void Update(TutorialManager manager)
    {
        GameObject player = UnitySingleton<GameManager>.Instance.MainLevelControl.Player;
        int mask = 1 << LayerMask.NameToLayer("Default");
        // The radius is 2 here, against 4 in step 13 and 3 in the later pickup steps, so this
        // pickup must be closer before the step fires.
        Collider2D detect = Physics2D.OverlapCircle(player.transform.position, 2.0f, mask);
        if (detect)
        {
            if (!manager.IsCurrentObstacle(detect.gameObject) && detect.gameObject.tag == "Collectable" && detect.name.Contains("EnLarge"))
            {
                manager.SetCurrentObstacle(detect.gameObject);
                manager.NextStep();
            }
        }
    }

    public override void Exit(TutorialManager manager)
    {
    }
}

public class TutorialStep_16 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_16";

        manager.PauseTime();

        UnitySingleton<UIManager>.Instance.ShowTutorialDialogue(DataTableManager.GetString(StringIdConst.TutorialStringIds[8]), 1.0f);

        UnitySingleton<UIManager>.Instance.ShowGuideArrow(false, false, 3, -108);

        // Also hides the slide button, which has been shown since step 10.
        manager.UnFocusButton(TutorialManager.FocusButtonType.SlideButton);
    }

    public override void Update(TutorialManager manager)
    {
    }

    public override void Exit(TutorialManager manager)
    {
        UnitySingleton<UIManager>.Instance.HideTutorialDialogue();
    }
}

public class TutorialStep_17 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_17";

        manager.ResumeTime();

        UnitySingleton<UIManager>.Instance.ShowTutorialButtonMask();
    }

    public override void Update(TutorialManager manager)
    {
        GameObject player = UnitySingleton<GameManager>.Instance.MainLevelControl.Player;
        int mask = 1 << LayerMask.NameToLayer("Default");
        // Same overlap test with a 3-unit radius, now waiting for a collectable whose name
        // contains "Orb".
        Collider2D detect = Physics2D.OverlapCircle(player.transform.position, 3.0f, mask);
        if (detect)
        {
            if (!manager.IsCurrentObstacle(detect.gameObject) && detect.gameObject.tag == "Collectable" && detect.name.Contains("Orb"))
            {
                manager.SetCurrentObstacle(detect.gameObject);
                manager.NextStep();
            }
        }
    }

    public override void Exit(TutorialManager manager)
    {
    }
}

public class TutorialStep_18 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_18";

        manager.PauseTime();

        // Pauses and shows a dialogue but has no Exit body, so nothing hides that dialogue when
        // step 19 begins.
        UnitySingleton<UIManager>.Instance.ShowTutorialDialogue(DataTableManager.GetString(StringIdConst.TutorialStringIds[9]), 1.0f);
    }

    public override void Update(TutorialManager manager)
    {
    }

    public override void Exit(TutorialManager manager)
    {
    }
}

public class TutorialStep_19 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_19";

        // Shows the next dialogue while time stays paused from step 18; this step neither pauses
        // nor resumes.
        UnitySingleton<UIManager>.Instance.ShowTutorialDialogue(DataTableManager.GetString(StringIdConst.TutorialStringIds[10]), 1.0f);
    }

    public override void Update(TutorialManager manager)
    {
    }

    public override void Exit(TutorialManager manager)
    {
    }
}

public class TutorialStep_20 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_20";

        UnitySingleton<UIManager>.Instance.ShowTutorialDialogue(DataTableManager.GetString(StringIdConst.TutorialStringIds[11]), 1.0f);

        UnitySingleton<UIManager>.Instance.ShowGuideArrow(false, true, -142, 263);
    }

    public override void Update(TutorialManager manager)
    {
    }

    public override void Exit(TutorialManager manager)
    {
        // Hides the dialogue while time is still paused from step 18; step 21 resumes it.
        UnitySingleton<UIManager>.Instance.HideTutorialDialogue();
    }
}

public class TutorialStep_21 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_21";

        manager.ResumeTime();

        UnitySingleton<UIManager>.Instance.ShowTutorialButtonMask();
    }

    public override void Update(TutorialManager manager)
    {
        GameObject player = UnitySingleton<GameManager>.Instance.MainLevelControl.Player;
        // Same test as step 17 but on the "BigOrb" layer, so only colliders on that layer can
        // match.
        int mask = 1 << LayerMask.NameToLayer("BigOrb");
        Collider2D detect = Physics2D.OverlapCircle(player.transform.position, 3.0f, mask);
        if (detect)
        {
            if (!manager.IsCurrentObstacle(detect.gameObject) && detect.gameObject.tag == "Collectable" && detect.name.Contains("Orb"))
            {
                manager.SetCurrentObstacle(detect.gameObject);
                manager.NextStep();
            }
        }
    }

    public override void Exit(TutorialManager manager)
    {
    }
}

public class TutorialStep_22 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_22";

        manager.PauseTime();

        UnitySingleton<UIManager>.Instance.ShowTutorialDialogue(DataTableManager.GetString(StringIdConst.TutorialStringIds[12]), 1.0f);

        UnitySingleton<UIManager>.Instance.ShowGuideArrow(false, false, 100, -108);
    }

    public override void Update(TutorialManager manager)
    {
    }

    public override void Exit(TutorialManager manager)
    {
        UnitySingleton<UIManager>.Instance.HideTutorialDialogue();
    }
}

public class TutorialStep_23 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_23";

        manager.ResumeTime();

        UnitySingleton<UIManager>.Instance.ShowTutorialButtonMask();
    }

    public override void Update(TutorialManager manager)
    {
        GameObject player = UnitySingleton<GameManager>.Instance.MainLevelControl.Player;
        int mask = 1 << LayerMask.NameToLayer("Default");
        Collider2D detect = Physics2D.OverlapCircle(player.transform.position, 3.0f, mask);
        if (detect)
        {
            // Waits for a collectable whose name contains "Magnet".
            if (!manager.IsCurrentObstacle(detect.gameObject) && detect.gameObject.tag == "Collectable" && detect.name.Contains("Magnet"))
            {
                manager.SetCurrentObstacle(detect.gameObject);
                manager.NextStep();
            }
        }
    }

    public override void Exit(TutorialManager manager)
    {
    }
}

public class TutorialStep_24 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_24";

        UnitySingleton<UIManager>.Instance.ShowTutorialDialogue(DataTableManager.GetString(StringIdConst.TutorialStringIds[13]), 1.0f);

        UnitySingleton<UIManager>.Instance.ShowGuideArrow(false, false, 100, -108);

        // Pauses after the dialogue and arrow are shown, the reverse of the other pausing steps;
        // the stack ends up with one entry either way.
        manager.PauseTime();
    }

    public override void Update(TutorialManager manager)
    {
    }

    public override void Exit(TutorialManager manager)
    {
        UnitySingleton<UIManager>.Instance.HideTutorialDialogue();
    }
}

public class TutorialStep_25 : TutorialStateBase
{
    /// <summary>
    /// Reset in Enter because this step object is reused on every tutorial run.
    /// </summary>
    private float timeCounter;

    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_25";

        timeCounter = 0;

        manager.ResumeTime();

        UnitySingleton<UIManager>.Instance.ShowTutorialButtonMask();
    }

    public override void Update(TutorialManager manager)
    {
        // Time.deltaTime follows timeScale, so the counter grows only while time runs; at 60
        // frames a second it passes 2.0 after about 121 frames.
        timeCounter += Time.deltaTime;
        if (timeCounter > 2.0f)
        {
            // After NextStep this step is no longer current, so Update stops being called and
            // NextStep fires once.
            manager.NextStep();
        }
    }

    public override void Exit(TutorialManager manager)
    {
    }
}

public class TutorialStep_26 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_26";

        manager.PauseTime();

        UnitySingleton<UIManager>.Instance.ShowTutorialDialogue(DataTableManager.GetString(StringIdConst.TutorialStringIds[14]));

        UnitySingleton<UIManager>.Instance.ShowGuideArrow(true, false, 465, -48);

        // Shows the skill button, which this step's Exit hides again along with the dialogue.
        manager.FocusButton(TutorialManager.FocusButtonType.SkillButton);
    }

    public override void Update(TutorialManager manager)
    {
    }

    public override void Exit(TutorialManager manager)
    {
        UnitySingleton<UIManager>.Instance.HideTutorialDialogue();

        manager.UnFocusButton(TutorialManager.FocusButtonType.SkillButton);
    }
}

public class TutorialStep_27 : TutorialStateBase
{
    private float timeCounter;

    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_27";

        timeCounter = 0;

        manager.ResumeTime();

        UnitySingleton<UIManager>.Instance.ShowTutorialButtonMask();
    }

    public override void Update(TutorialManager manager)
    {
        timeCounter += Time.deltaTime;
        // Same scheme as step 25, with a threshold of 5 seconds of scaled time.
        if (timeCounter > 5.0f)
        {
            manager.NextStep();
        }
    }

    public override void Exit(TutorialManager manager)
    {
    }
}

public class TutorialStep_28 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_28";

        // Last pause: step 29 keeps time stopped and step 30 resumes it.
        manager.PauseTime();

        UnitySingleton<UIManager>.Instance.ShowTutorialDialogue(DataTableManager.GetString(StringIdConst.TutorialStringIds[15]), 1.0f);

        UnitySingleton<UIManager>.Instance.ShowGuideArrow(false, false, 31, -248);
    }

    public override void Update(TutorialManager manager)
    {
    }

    public override void Exit(TutorialManager manager)
    {
        UnitySingleton<UIManager>.Instance.HideTutorialDialogue();
    }
}

public class TutorialStep_29 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_29";

        // Shows another dialogue while time is still paused from step 28.
        UnitySingleton<UIManager>.Instance.ShowTutorialDialogue(DataTableManager.GetString(StringIdConst.TutorialStringIds[16]), 1.0f);
    }

    public override void Update(TutorialManager manager)
    {
    }

    public override void Exit(TutorialManager manager)
    {
        UnitySingleton<UIManager>.Instance.HideTutorialDialogue();
    }
}

public class TutorialStep_30 : TutorialStateBase
{
    public override void Enter(TutorialManager manager)
    {
        StateName = "TutorialStep_30";

        // Pops step 28's pause, so time runs again before the stage is left.
        manager.ResumeTime();

        // Goes through the singleton instead of the passed manager to hide the pause button.
        UnitySingleton<TutorialManager>.Instance.UnFocusButton(TutorialManager.FocusButtonType.GamePauseButton);

        // Leaves the stage as soon as the last step is entered; this is the final index, so no
        // NextStep follows.
        UnitySingleton<GameManager>.Instance.MainLevelControl.LeaveStage(0f);
    }

    public override void Update(TutorialManager manager)
    {
    }

    public override void Exit(TutorialManager manager)
    {
        Debug.Log("end tutorial");
        // The completion flag is written only when this step is exited, such as by EndTutorial
        // while it is current; entering the step does not set it.
        PlayerPrefs.SetInt("tutorial_done", 1);
    }
}
