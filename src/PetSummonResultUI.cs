using UnityEngine;

/// <summary>
/// Placeholder component with no behaviour yet.
/// </summary>
public class PetSummonResultUI : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {

    }

    
}
