/*
 * Advances the player to the next level segment when they enter the goal trigger. It first picks a
 * scene name: the test scene, the next tutorial scene, the next begin scene, or a random scene of
 * the current difficulty. It then loads that scene additively through a coroutine and applies the
 * stage buffer. Finally it moves the level root 46 units along x and swaps the previous root for
 * the current one.
 */
using System.Collections;
using UnityEngine;

public class Goal : MonoBehaviour
{
	/// <summary>
	/// Set on the first player entry so that later overlaps neither load another scene nor shift
	/// the roots again.
	/// </summary>
	private bool isEntered;

	public string NextScene = "level3";

	public string NextSceneBackground = "sky2";

	public Vector3 NextLevelRootX = Vector3.zero;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Player" && !isEntered)
		{
			if (UnitySingleton<LevelManager>.Instance.TestScene)
			{
				NextScene = UnitySingleton<LevelManager>.Instance.TestSceneName;
			}
			else if (UnitySingleton<TutorialManager>.Instance.IsInTutorial)
			{
				// If the tutorial scenes are already done, NextScene is left unchanged and keeps
				// its inspector value or the value it got last time.
				if (!UnitySingleton<LevelManager>.Instance.TutorialSceneDone)
				{
					NextScene = UnitySingleton<LevelManager>.Instance.NextTutorialScene();
				}
			}
			else if (!UnitySingleton<LevelManager>.Instance.BeginSceneDone)
			{
				NextScene = UnitySingleton<LevelManager>.Instance.NextBeginScene();
			}
			else
			{
				NextScene = UnitySingleton<LevelManager>.Instance.GetRandomSceneNameOfDifficulty();
			}
			UnitySingleton<UIManager>.Instance.ShowDebugText(NextScene);
			StartCoroutine(LoadSceneAdditive());
			isEntered = true;
			UnitySingleton<GameManager>.Instance.MainLevelControl.UpdatePlayerBuffer(LastingTypes.Stage, 1f);
			UnitySingleton<GameManager>.Instance.MainLevelControl.CheckPosition();
			// The new root position is offset from the current root. For example, a current root
			// at x = 12 gives x = 58.
			UnitySingleton<LevelManager>.Instance.SetLevelRootPos(UnitySingleton<LevelManager>.Instance.CurrentLevelRoot.transform.position + new Vector3(46f, 0f));
			if (UnitySingleton<LevelManager>.Instance.PreviousLevelRoot != null)
			{
				// The older root is destroyed before the current root takes its place as previous.
				Destroy(UnitySingleton<LevelManager>.Instance.PreviousLevelRoot);
			}
			UnitySingleton<LevelManager>.Instance.SetPreviousLevelRoot(UnitySingleton<LevelManager>.Instance.CurrentLevelRoot);
		}
	}

	private IEnumerator LoadSceneAdditive()
	{
		yield return ResourceCenter.LoadLevelAdditiveAsync(NextScene);
	}
}
