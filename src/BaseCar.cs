using UnityEngine;

/// <summary>
/// Movement shared by the player's car and traffic. Speed is in units a second; a step changes it
/// once a frame, up to maxSpeed while moving and down to 0 while stopping.
/// </summary>
public class BaseCar : MonoBehaviour
{
    public float speed;
    protected float _maxSpeed;
    public Vector3 dir = Vector3.forward;
    public Vector3 initPos;
    public bool isDead;

    private float step;
    private bool stopping;

    public virtual float maxSpeed
    {
        get { return _maxSpeed; }
        set { _maxSpeed = value; }
    }

    void Update()
    {
        Move();
    }

    /// <summary>
    /// A step of 0 or less goes to maxSpeed at once.
    /// </summary>
    public virtual void StartMove(float value = 0)
    {
        stopping = false;
        step = value;
        ApplyStep();
        Move();
    }

    public virtual void Stop(float value = 0)
    {
        stopping = true;
        step = value;
    }

    protected virtual void Move()
    {
        ApplyStep();
        transform.localPosition += dir * speed * Time.deltaTime;
    }

    private void ApplyStep()
    {
        if (stopping)
        {
            speed = step > 0 ? Mathf.Max(speed - step, 0) : 0;
        }
        else
        {
            speed = step > 0 ? Mathf.Min(speed + step, maxSpeed) : maxSpeed;
        }
    }

    public virtual void Clear()
    {
        speed = 0;
        step = 0;
        stopping = false;
    }
}
