using UnityEngine;

/// <summary>
/// Type of Singleton to use in the project
/// </summary>
public abstract class UnitySingleton<T> : MonoBehaviour where T : UnitySingleton<T>
{
	/// <remarks>
	/// Instance of UnitySingleton
	/// </remarks>
	private static T m_instance;

	/// <summary>
	/// Instance field
	/// </summary>
	public static T Instance 
	{
		// Returns null until some instance's Awake has run, so callers in Awake of other objects
		// may see null.
		get { return m_instance; }
	}

	/// <summary>
	/// Awake method of UnityEngine
	/// </summary>
	private void Awake()
	{
		// Set Instance to this.
		m_instance = this as T;
	}
}
