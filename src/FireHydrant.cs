/*
 * MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class FireHydrant : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
