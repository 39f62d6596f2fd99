/*
 * Picks mouth and eye expressions by moving each material's texture offset vertically to a value
 * from its offset table, and sets both back to entry 0 when the application quits.
 */
using UnityEngine;

public class FacialExpression : MonoBehaviour
{
	public Material matMouth;
	public Material matEyes;
	public float[] mouthOffset = {0.00f, 0.50f, 0.75f};
	public float[] eyesOffset = {0.000f, -0.125f, -0.250f, -0.375f};

	void OnApplicationQuit()
	{
		if (matMouth != null)
		{
			OffsetMouth(0);
		}
		if (matEyes != null)
		{
			OffsetEyes(0);
		}
	}

	public void OffsetMouth(int val)
	{
		matMouth.mainTextureOffset = new Vector2(0.0f, mouthOffset[val]);
	}

	public void OffsetEyes(int val)
	{
		matEyes.mainTextureOffset = new Vector2(0.0f, eyesOffset[val]);
	}
}
