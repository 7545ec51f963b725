using System;
using UnityEngine;

[Serializable]
public class ControlScript : MonoBehaviour
{
	public static float delta;

	// Seconds a finished tire mark stays before it fades.
	public static float tireMarkTime = 5f;

	public virtual void Update()
	{
		delta = Time.deltaTime;
	}

	public virtual void Main()
	{
	}
}
