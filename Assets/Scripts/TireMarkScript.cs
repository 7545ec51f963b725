/*
 * Fades a tire-mark mesh by lowering vertex-colour alpha and destroys it once it is done and fully
 * transparent. Main sets the delay from ControlScript.tireMarkTime and resets alpha. The delay
 * counts down only while done, so without Main the timer stays at zero and fading starts at once.
 */
using System;
using UnityEngine;

[Serializable]
public class TireMarkScript : MonoBehaviour
{
	[NonSerialized]
	public bool done;

	private float timer;

	private float alph;

	private Color[] col;

	private float delta;

	public bool isSmooth;

	public Texture2D smoothTexture;

	public Material rimMaterial;

	private MeshFilter meshFil;

	public virtual void Start()
	{
		meshFil = GetComponent<MeshFilter>();
		if (isSmooth) renderer.material.mainTexture = smoothTexture;
	}

	public virtual void Update()
	{
		delta = ControlScript.delta;
		if (done) timer -= delta;
		if (timer <= 0)
		{
			alph = 0;
			col = new Color[meshFil.mesh.colors.Length];
			// Mesh colours are edited in the array and written back below, which is what makes the
			// fade visible.
			col = meshFil.mesh.colors;
			for (var i = 0; i < col.Length; i++)
			{
				// Alpha drops by at least 0.002 per frame (a delta of 5 gives 0.005). alph keeps
				// the highest remaining alpha.
				col[i].a -= Mathf.Max(0.002f, 0.001f * delta);
				if (col[i].a > alph) alph = col[i].a;
			}
			meshFil.mesh.colors = col;
		}
		// The object is destroyed only when every vertex alpha has reached zero or below.
		if (alph <= 0 && done) Destroy(gameObject);
	}

	public virtual void Main()
	{
		timer = ControlScript.tireMarkTime;
		alph = 1;
	}
}
