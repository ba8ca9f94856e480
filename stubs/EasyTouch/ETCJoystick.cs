// Stand-in for the EasyTouch virtual joystick (ETCJoystick): its move events, driven by the host.
using UnityEngine;
using UnityEngine.Events;

public class ETCJoystick : MonoBehaviour
{
    public UnityEvent onMoveStart = new UnityEvent();
    public UnityEvent<Vector2> onMove = new UnityEvent<Vector2>();
    public UnityEvent onMoveEnd = new UnityEvent();

    bool held;
    Vector2 axis;

    // The host's "steer X Y": the stick is pushed to axis and held there.
    public void Steer(Vector2 axis)
    {
        this.axis = axis;
        if (held) return;
        held = true;
        onMoveStart.Invoke();
    }

    // The host's "release": the stick springs back.
    public void Release()
    {
        if (!held) return;
        held = false;
        onMoveEnd.Invoke();
    }

    void Update()
    {
        if (held) onMove.Invoke(axis);
    }
}
