using UnityEngine;

/// <summary>
/// Keeps the main camera on the runner, at a height offset that branches change, and shakes it
/// when the runner is hit.
/// </summary>
public class CameraControl : MonoBehaviour
{
    private const float ShakeTime = 0.3f;
    private const float ShakeRange = 0.2f;
    private const float OffsetSpeed = 2f;

    [SerializeField]
    private float offsetX = 3f;

    public Transform Target { get; set; }

    private float offsetY;
    private float targetOffsetY;
    private float shakeEndTime;

    public void SetCameraOffsetY(float y)
    {
        targetOffsetY = y;
    }

    public void Shake()
    {
        shakeEndTime = Time.time + ShakeTime;
    }

    void LateUpdate()
    {
        offsetY = Mathf.Lerp(offsetY, targetOffsetY, OffsetSpeed * Time.deltaTime);
        Vector3 position = transform.position;
        if (Target != null)
        {
            position.x = Target.position.x + offsetX;
        }
        position.y = offsetY;
        if (Time.time < shakeEndTime)
        {
            position += new Vector3(Random.Range(-ShakeRange, ShakeRange), Random.Range(-ShakeRange, ShakeRange), 0f);
        }
        transform.position = position;
    }
}
