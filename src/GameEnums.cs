/*
 * Declares shared enums and mouse callbacks: nine floor directions numbered row by row from the
 * top-left (row times three plus column), game phases, taskbar colours, touch input modes, and
 * delegates taking a position or drag vector.
 */
using UnityEngine;

public enum FloorMove
{
    LeftUp = 0,
    Up = 1,
    RightUp = 2,
    Left = 3,
    Middle = 4,
    Right = 5,
    DownLeft = 6,
    Down = 7,
    DownRight = 8,
}

public enum Game_Status
{
    Begin = 0,
    Underway = 1,
    Pause = 2,
    Lose = 3,
    Win = 4,
}

public delegate void MouseClickEvent(Vector2 mousePosition);
public delegate void MouseDownEvent(Vector2 mousePosition);
public delegate void MouseDragEvent(Vector2 dragVector);
public delegate void MouseUpEvent(Vector2 mousePosition);

public enum TaskbarColor
{
    Yellow = 0,
    Pink = 1,
}

public enum TouchMode
{
    Joystick = 0,
    LRTouch = 1,
}
