// Stand-in for the camera image effects (Unity Pro Standard Assets and Colorful): MonoBehaviours that keep their settings and draw nothing.
using UnityEngine;

public class Vignetting : MonoBehaviour
{
	public float intensity = 0.375f;
}

public class BlurEffect : MonoBehaviour
{
	public int iterations = 3;
	public float blurSpread = 0.6f;
}

public class EdgeDetectEffectNormals : MonoBehaviour
{
}

public class DepthOfFieldScatter : MonoBehaviour
{
}

public class CC_DoubleVision : MonoBehaviour
{
	public Vector2 displace = new Vector2(0.7f, 0f);
}
