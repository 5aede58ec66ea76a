/*
 * Language picker panel. On enable it disables the four buttons other than Traditional Chinese and
 * English. Each setter hides the panel, stores the language index and switches to LoginScreen
 * unless that scene is already current.
 */
using UnityEngine;

public class LanguageSettingsUI : MonoBehaviour 
{
    [SerializeField]
    private UIButton TraditionalChineseBtn;
    [SerializeField]
    private UIButton SimplifiedChineseBtn;
    [SerializeField]
    private UIButton EnglishBtn;
    [SerializeField]
    private UIButton JapaneseBtn;
    [SerializeField]
    private UIButton KoreanBtn;
    [SerializeField]
    private UIButton ThaiBtn;

    private void OnEnable()
    {
        SimplifiedChineseBtn.isEnabled = false;
        JapaneseBtn.isEnabled = false;
        KoreanBtn.isEnabled = false;
        ThaiBtn.isEnabled = false;
    }

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void SetTraditionalChinese()
    {
        gameObject.SetActive(false);
        // Traditional Chinese is index 1 and English index 0; SetEnglish mirrors this method
        // otherwise.
        StringData.LanguageSettingIndex = 1;
        if (UnitySingleton<SceneManager>.Instance.CurrentSceneName != "LoginScreen")
        {
            UnitySingleton<GameManager>.Instance.ChangeToScene("LoginScreen");
        }
    }

    public void SetEnglish()
    {
        gameObject.SetActive(false);
        StringData.LanguageSettingIndex = 0;
        if (UnitySingleton<SceneManager>.Instance.CurrentSceneName != "LoginScreen")
        {
            UnitySingleton<GameManager>.Instance.ChangeToScene("LoginScreen");
        }
    }
}
