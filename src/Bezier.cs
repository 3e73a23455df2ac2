/*
 * Moves this object's x and y along a quadratic Bezier curve from the start point, bent toward the
 * control point, to dest's current position, over timeToEnd seconds while moveBezier is set. The
 * end point is re-read every frame, so the curve follows a moving dest.
 */
using UnityEngine;

public class Bezier : MonoBehaviour 
{
	[HideInInspector]
	public bool moveBezier = false;
	
	[HideInInspector]
	public UIButton dest;
	
	[HideInInspector]
	public float bezierTime = 0;

	[HideInInspector]
	public float startPointX = 100, startPointY = 100;
	[HideInInspector]
	public float controlPointX = 50, controlPointY = 300;
	[HideInInspector]
	public float endPointX = -150, endPointY = -450;
	[HideInInspector]
	public float timeToEnd = 1;
	private float curveX;
	private float curveY;
	
	private Transform mySphere;
	
	private void Update()
	{
		if(moveBezier)
		{
			endPointX = dest.transform.position.x;
			endPointY = dest.transform.position.y;
			
			bezierTime = bezierTime + Time.deltaTime / timeToEnd;
			
			if(bezierTime >= 1.0f)
			{
				bezierTime = 1.0f;
				moveBezier = false;
			}
			
			// At t = 0.5 the weights are 0.25, 0.5, 0.25: with the default start and control
			// points and end x -150, x = 25 + 25 - 37.5 = 12.5.
			curveX = (1 - bezierTime) * (1 - bezierTime) * startPointX + 2 * bezierTime * (1 - bezierTime) * controlPointX + bezierTime * bezierTime * endPointX;
			
			curveY = (1 - bezierTime) * (1 - bezierTime) * startPointY + 2 * bezierTime * (1 - bezierTime) * controlPointY + bezierTime * bezierTime * endPointY;
			
			transform.position = new Vector3(curveX, curveY, transform.position.z);
		}
	}
}
