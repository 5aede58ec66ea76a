/*
 * Builds player objects from a character and a board, taken either as arguments or from the
 * current selection in GameManager.Instance. Each prefab is loaded by name through
 * ResourceCenter.Load, cloned, and parented at zero offset and unit scale under a root. GetPlayer
 * uses a cloned setting prefab as the root, makes sure it carries a PlayerControl, and then
 * initialises its PlatformerCharacter2D. GetPlayerPreview uses a fresh empty object as the root
 * and adds a GroupAnimatorControl. The Current variants return null when there is no manager.
 */
using UnityEngine;

public static class PlayerControlGenerater
{
	#region Public Method

    private const string DEFAULT_PLAYERSETTING = "PlayerSetting";

	public static PlayerControl GetCurrentPlayer()
	{
		// The Unity truth test is false when the manager is missing or destroyed, so callers must
		// handle a null result.
		if (GameManager.Instance)
		{
			Character character = GameManager.Instance.CurrentCharacter;
			Skateboard board = GameManager.Instance.CurrentSkateboard;
			return GetPlayer(character,board);
		}
		return null;
	}

	public static PlayerControl GetPlayer(Character character, Skateboard board)
	{
		GameObject playerRole = null;
		// A null character leaves the role out; a prefab that cannot be found at the built path
		// also gives null and no role child.
		if (character != null)
		{ 
			string path = "Prefabs/Role/" + character.HumanTextureName;
			playerRole = ResourceCenter.Load(path) as GameObject;
		}

		GameObject playerBoard = null;
		if (board != null)
		{
			string path = "Prefabs/Pet/" + board.SkateboardTextureName;
			playerBoard = ResourceCenter.Load(path) as GameObject;
		}

		// The shell path is fixed; if it cannot be loaded, the else branch returns a bare object
		// named Player with a new PlayerControl and neither role nor board attached.
		GameObject settingPrefab = ResourceCenter.Load("Prefabs/" + DEFAULT_PLAYERSETTING) as GameObject;
		if (settingPrefab)
		{
			// The changes below go to this clone, not to the loaded prefab asset.
			settingPrefab = Object.Instantiate(settingPrefab) as GameObject;
			PlayerControl playerControl = settingPrefab.GetComponent<PlayerControl>();
			if (playerControl == null)
				playerControl = settingPrefab.AddComponent<PlayerControl>();
			if (playerRole)
			{
				// Setting transform.parent keeps the world position, so local position and scale
				// are reset to put the role exactly at the shell's origin.
				playerRole = Object.Instantiate(playerRole) as GameObject;
				playerRole.transform.parent = settingPrefab.transform;
				playerRole.transform.localPosition = Vector3.zero;
				playerRole.transform.localScale = Vector3.one;
			}
            if (playerBoard)
            {
                playerBoard = Object.Instantiate(playerBoard) as GameObject;
                playerBoard.transform.parent = settingPrefab.transform;
                playerBoard.transform.localPosition = Vector3.zero;
                playerBoard.transform.localScale = Vector3.one;

                //set petPOSTrans
                playerControl.petPOSTrans = playerBoard.transform.FindChild("PetPos");
            }

			// These initialisers run only after the role and board have been attached beneath the
			// shell.
			PlatformerCharacter2D platChar2D = settingPrefab.GetComponent<PlatformerCharacter2D>();
			if (platChar2D)
			{
				platChar2D.IniAnimatorFromChild();
				platChar2D.IniSpriteRendererFromChild();
			}
			return playerControl;
		}
		else
		{
			GameObject go = new GameObject("Player");
			return go.AddComponent<PlayerControl>();
		}
	}

	public static GroupAnimatorControl GetCurrentPlayerPreview()
	{
		if (GameManager.Instance)
		{
			Character character = GameManager.Instance.CurrentCharacter;
			Skateboard board = GameManager.Instance.CurrentSkateboard;
			return GetPlayerPreview(character, board);
		}
		return null;
	}

	public static GroupAnimatorControl GetPlayerPreview(Character character, Skateboard board)
	{
		GameObject playerRole = null;
		if (character != null)
		{
			string path = "Prefabs/Role/" + character.HumanTextureName;
			playerRole = ResourceCenter.Load(path) as GameObject;
		}

		GameObject playerBoard = null;
		if (board != null)
		{
			string path = "Prefabs/Pet/" + board.SkateboardTextureName;
			playerBoard = ResourceCenter.Load(path) as GameObject;
		}

		// Unlike GetPlayer, the preview root is a new empty object, so it has no PlayerControl and
		// is built even when both prefabs are missing.
		GameObject settingPrefab = new GameObject("Character");

		if (playerRole)
		{
			playerRole = Object.Instantiate(playerRole) as GameObject;
			playerRole.transform.parent = settingPrefab.transform;
			playerRole.transform.localPosition = Vector3.zero;
			playerRole.transform.localScale = Vector3.one;
		}

		if (playerBoard)
		{
			playerBoard = Object.Instantiate(playerBoard) as GameObject;
			playerBoard.transform.parent = settingPrefab.transform;
			playerBoard.transform.localPosition = Vector3.zero;
			playerBoard.transform.localScale = Vector3.one;
		}

		GroupAnimatorControl shell = settingPrefab.AddComponent<GroupAnimatorControl>();
		return shell;
	}

	#endregion
}
