/*
 * Login screen: its buttons start Facebook or guest sign-in through ServerRequest, and
 * ClearAccount deletes the two stored login tokens.
 */
using UnityEngine;

public class LoginUI : MonoBehaviour 
{
    public UIButton FBLoginButton;
    public UIButton GuestLoginButton;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void FacebookLoginOnClick()
    {
        UnitySingleton<ServerRequest>.Instance.FBLogin();
    }

    public void GuestLoginOnClick()
    {
        UnityEngine.Debug.Log("GuestLoginButton");
        UnitySingleton<ServerRequest>.Instance.GuestLogin();
    }

    public void ClearAccount()
    {
        PlayerPrefs.DeleteKey("token-access");
        PlayerPrefs.DeleteKey("token-guest");
        // Writes the deletions to disk now rather than waiting for the application to quit.
        PlayerPrefs.Save();
    }
}
