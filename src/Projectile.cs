using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A shot on its way: it flies at moveSpeed toward a target object or a point and calls back when
/// it ends. DurationType says when that is: AlwaysOne when it reaches its target, Time after
/// duration seconds, Speed after flying duration units.
/// </summary>
public class Projectile : MonoBehaviour
{
    /// <summary>
    /// The projectiles in flight.
    /// </summary>
    public static List<Projectile> enabledList = new List<Projectile>();

    public int intTag;
    public DurationTypes DurationType = DurationTypes.AlwaysOne;
    public float duration = 1f;
    public float moveSpeed = 10f;
    public Space MoveSpace = Space.World;

    private const float ArriveDistance = 0.1f;

    private GameObject target;
    private Vector3 destination;
    private bool followTarget;
    private bool isMoving;
    private float elapsed;
    private float travelled;
    private Action<Projectile> onFinished;

    private Vector3 Position
    {
        get { return MoveSpace == Space.Self ? transform.localPosition : transform.position; }
        set
        {
            if (MoveSpace == Space.Self)
            {
                transform.localPosition = value;
            }
            else
            {
                transform.position = value;
            }
        }
    }

    /// <summary>
    /// Flies from a point to the target object; while followTarget, it keeps after the target as
    /// it moves.
    /// </summary>
    public void StartMove(Vector3 from, GameObject target, bool followTarget, Action<Projectile> onFinished)
    {
        this.target = target;
        this.followTarget = followTarget;
        Begin(from, target ? target.transform.position : from, onFinished);
    }

    /// <summary>
    /// Flies from one point to another, in MoveSpace.
    /// </summary>
    public void StartMove(Vector3 from, Vector3 to, Action<Projectile> onFinished)
    {
        target = null;
        followTarget = false;
        Begin(from, to, onFinished);
    }

    private void Begin(Vector3 from, Vector3 to, Action<Projectile> onFinished)
    {
        this.onFinished = onFinished;
        destination = to;
        Position = from;
        elapsed = 0f;
        travelled = 0f;
        isMoving = true;
        gameObject.SetActive(true);
        if (!enabledList.Contains(this))
        {
            enabledList.Add(this);
        }
    }

    /// <summary>
    /// Turns a shot in flight to a new target.
    /// </summary>
    public void ResetTarget(GameObject newTarget)
    {
        target = newTarget;
        if (newTarget)
        {
            destination = newTarget.transform.position;
        }
    }

    public void Stop()
    {
        isMoving = false;
        enabledList.Remove(this);
    }

    void OnDisable()
    {
        Stop();
    }

    void Update()
    {
        if (!isMoving)
        {
            return;
        }
        if (followTarget && target)
        {
            destination = target.transform.position;
        }
        Vector3 step = Vector3.MoveTowards(Position, destination, moveSpeed * Time.deltaTime);
        travelled += (step - Position).magnitude;
        elapsed += Time.deltaTime;
        Position = step;

        bool arrived = (destination - Position).magnitude <= ArriveDistance;
        bool ended;
        switch (DurationType)
        {
            case DurationTypes.Time:
                ended = elapsed >= duration;
                break;
            case DurationTypes.Speed:
                ended = travelled >= duration || arrived;
                break;
            default:
                ended = arrived;
                break;
        }
        if (ended)
        {
            Stop();
            if (onFinished != null)
            {
                onFinished(this);
            }
        }
    }
}
