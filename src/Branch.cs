/*
 * Moves the level camera between floors when the player passes a branch trigger. The inspector-set
 * CurrentBranchType picks a fixed Y offset: GoDown gives -7.9, GoUp gives 6.47, and both BackUp
 * and BackDown return to the normal floor at -0.73.
 */
using UnityEngine;

public class Branch : MonoBehaviour
{
	public BranchType CurrentBranchType;

	public string NextSceneBackground = "sky2";

	private float upFloorCameraY = 6.47f;

	private float normalFloorCameraY = -0.73f;

	private float downFloorCameraY = -7.9f;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// Only the collider tagged "Player" moves the camera. Any other object entering the
		// trigger is ignored.
		if (other.tag == "Player")
		{
			switch (CurrentBranchType)
			{
			case BranchType.GoDown:
				UnitySingleton<GameManager>.Instance.MainLevelControl.LevelCamera.SetCameraOffsetY(downFloorCameraY);
				break;
			case BranchType.BackUp:
				UnitySingleton<GameManager>.Instance.MainLevelControl.LevelCamera.SetCameraOffsetY(normalFloorCameraY);
				break;
			case BranchType.GoUp:
				UnitySingleton<GameManager>.Instance.MainLevelControl.LevelCamera.SetCameraOffsetY(upFloorCameraY);
				break;
			case BranchType.BackDown:
				UnitySingleton<GameManager>.Instance.MainLevelControl.LevelCamera.SetCameraOffsetY(normalFloorCameraY);
				break;
			}
		}
	}

	public enum BranchType
	{
		GoDown,
		BackUp,
		GoUp,
		BackDown
	}
}
