using UnityEngine;
/// <summary>
/// Viewport Camera lets you resize the camera's viewport to be within the specified bounds on the screen.
/// </summary>

[ExecuteInEditMode, RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public float fullSize = 1f;
	public Transform bottomRight;

	Camera mCam;

	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			var tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			var br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Normalized viewport rect, where screen y grows upward. For example, with tl
			// (100,500) and br (300,200) on a 1000x1000 screen, this gives x 0.1, y 0.2, w 0.2, h
			// 0.3.
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			// Keeps world scale matched to the area. With fullSize 1 and height 0.3, the size is
			// 0.3.
			float size = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
