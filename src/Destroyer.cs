/*
 * Trigger volume that reacts to 2D colliders entering it. A Player ends the run through the level
 * control, but only when that control exists. Obstacles are destroyed outright. A Collectable
 * returns its parent object, not its own, to the collectable pool, and only when it has a parent.
 */
using UnityEngine;
using System.Collections;

public class Destroyer : MonoBehaviour 
{
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Player" && UnitySingleton<GameManager>.Instance.MainLevelControl) {
			UnitySingleton<GameManager>.Instance.MainLevelControl.PlayerDead ();
		}

		if (other.tag == "Obstacle") {
			Destroy(other.gameObject);
		}
		if(other.tag == "Collectable")
        {
            if(other.transform.parent != null)
            {
                GameObjectPoolManager<CollectablesManager>.Instance.RecycleGameObject(other.transform.parent.gameObject);
            }
        }
	}

	IEnumerator LoadSceneAdditive(){
	AsyncOperation loadLevel = Application.LoadLevelAdditiveAsync ("level1");
		yield return loadLevel;
	}
}
