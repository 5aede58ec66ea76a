/*
 * When the scene starts, moves this collider object to a fixed height chosen by its inspector-set
 * type and adjusts its vertical scale; x and z are left as they are.
 */
using UnityEngine;

public class FloorCollider : MonoBehaviour
{
	private const float baseGroundY = -3.88f;
	private const float midPlatformY = -1.8f;
	private const float upPlatformY = -0.35f;
	private const float underGroundSpringY = -6.87f;
	/// <summary>
	/// Platforms get a y scale of 0.1, while base ground is reset to 1.
	/// </summary>
	private const float platformSizeY = 0.1f;

	public ColliderType CurrentCollderType;

	void Start()
	{
		Vector3 position = gameObject.transform.position;
		Vector3 scale = gameObject.transform.localScale;
		switch (CurrentCollderType)
		{
			case ColliderType.BaseGround:
				position.y = baseGroundY;
				scale.y = 1f;
				break;
			case ColliderType.MidPlatform:
				position.y = midPlatformY;
				scale.y = platformSizeY;
				break;
			case ColliderType.UpPlatform:
				position.y = upPlatformY;
				scale.y = platformSizeY;
				break;
			// The spring keeps its existing y scale, sits below the base ground, is retagged
			// Spring and is moved to layer 0, the Default layer.
			case ColliderType.UndergroundSpring:
				position.y = underGroundSpringY;
				gameObject.tag = "Spring";
				gameObject.layer = 0;
				break;
		}
		gameObject.transform.position = position;
		gameObject.transform.localScale = scale;
	}

	void Update()
	{
	}

	public enum ColliderType
	{
		BaseGround = 0,
		MidPlatform = 1,
		UpPlatform = 2,
		UndergroundSpring = 3,
	}
}
