// Stand-in for ex2D: its sprite and pixel-perfect camera components (global namespace, as ex2D's runtime classes are), plus the ex2D namespace that some scripts import.
using UnityEngine;

public class exSprite : MonoBehaviour
{
}

// Sits beside the UI Camera and keeps it pixel perfect.
public class exPixelPerfectCamera : MonoBehaviour
{
}

namespace ex2D
{
	// Only there so that `using ex2D;` resolves: the scripts import the namespace and use nothing from it.
	public static class exNamespace
	{
	}
}
