using System;
using UnityEngine;
using System.Runtime.CompilerServices;

[Serializable]
public enum ControlState : int
{
    WaitingForFirstTouch,
    WaitingForSecondTouch,
    MovingCharacter,
    WaitingForMovement,
    ZoomingCamera,
    RotatingCamera,
    WaitingForNoFingers

}
