/*
 * On start, replaces the child SpriteRenderer's sprite with a floor sprite for m_spriteName.
 * LevelManager may map that id to an obstacle name for the current background; otherwise the id
 * itself is used. InitPrefabInfo must set the name before Start runs. If no sprite loads, the
 * original sprite stays.
 */
using UnityEngine;

public class FloorCreater : MonoBehaviour 
{
	public string m_spriteName;

	// Use this for initialization
	void Start () 
	{
		SpriteRenderer sprite = gameObject.GetComponentInChildren<SpriteRenderer>();
		if (sprite != null) 
		{
			Sprite spriteImage = this.getSprite(m_spriteName);
			if (spriteImage != null) {
				sprite.sprite = spriteImage;
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void InitPrefabInfo( string name)
	{
		m_spriteName = name;
	}

	Sprite getSprite (string floorID)
	{
		string spriteName = string.Empty;
		string name = UnitySingleton<LevelManager>.Instance.GetObstacleName (UnitySingleton<BackgroundManager>.Instance.CurrentBackground, floorID);
		if (string.IsNullOrEmpty (name)) {
			spriteName = floorID;
		} else {
			spriteName = name;
		}
		return SpriteResourceLoader.GetFloorSprite(spriteName);

	}
}
