/*
 * Marks a pooled object with the ID the pool keys it by, and keeps it alive across scene loads.
 */
using UnityEngine;

public class GameObjectInstance : MonoBehaviour 
{
	public string ID;
	public string Guid;
	
	void Start()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	void Update () {
	
	}
	
	void OnDestroy()
	{
	}
}
