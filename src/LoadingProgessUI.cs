using UnityEngine;

/// <summary>
/// Holds progress bar and label references; no behaviour of its own.
/// </summary>
public class LoadingProgessUI : MonoBehaviour 
{
    public UIProgressBar ProgressBar;
    public UILabel CurrentProgressLabel;
    public UILabel FileCountLabel;

	// Use this for initialization
	void OnEnable () 
    {
	
	}

    // Use this for initialization
    void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
