using UnityEngine;

/// <summary>
/// The scrolling background behind a run. Backgrounds are numbered from 1; CurrentBackground is
/// the number as the ObstacleDebut table's backgroundID writes it.
/// </summary>
public class BackgroundManager : UnitySingleton<BackgroundManager>
{
    [SerializeField]
    private SpriteRenderer background;
    [SerializeField]
    private int backgroundCount = 3;

    private ushort currentBackgroundID = 1;
    private bool isScrolling;
    private float scrollSpeed;

    public string CurrentBackground
    {
        get { return currentBackgroundID.ToString(); }
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        if (isScrolling)
        {
            background.transform.localPosition -= new Vector3(scrollSpeed * Time.deltaTime, 0f, 0f);
        }
    }

    public void LoadPicImmediately(ushort backgroundID)
    {
        currentBackgroundID = backgroundID;
        background.sprite = ResourceCenter.LoadFromResources<Sprite>("Background/" + backgroundID);
        background.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Moves on to the following background, back to the first after the last.
    /// </summary>
    public void NextBackground()
    {
        LoadPicImmediately((ushort)(currentBackgroundID % backgroundCount + 1));
    }

    public void StartScroll()
    {
        isScrolling = true;
    }

    public void StopScroll()
    {
        isScrolling = false;
    }

    public void ScrollSpeedRateChange(float speed)
    {
        scrollSpeed = speed;
    }
}
