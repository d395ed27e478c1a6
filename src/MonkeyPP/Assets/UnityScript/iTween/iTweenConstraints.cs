using System;
using UnityEngine;
using System.Runtime.CompilerServices;

[Serializable]
public enum ConstraintAxis : int
{
	X,
	Y,
	Z
}
