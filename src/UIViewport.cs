/*
 * Fits this camera's viewport to the screen rectangle spanned by two world-space markers as seen
 * by sourceCamera, and scales orthographic size to match. It disables the camera while topLeft is
 * inactive, and runs in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent (typeof(Camera))]
public class UIViewport : MonoBehaviour {
	
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;
	
	Camera mCam;
	
	
	void Start() {
		mCam = GetComponent<Camera>();
		if ( sourceCamera == null ) sourceCamera = Camera.main;
	}
	
	void LateUpdate () {
		if (topLeft != null && bottomRight != null) {
			if ( topLeft.gameObject.activeInHierarchy ) {
				Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
				Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
				
				// On a 1000x500 screen, tl (100,400) and br (500,100) give x 0.1, y 0.2, width 0.4
				// and height 0.6.
				Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
				float orthoSize = fullSize * rect.height;
				
				if ( rect != mCam.rect ) mCam.rect = rect;
				if ( mCam.orthographicSize != orthoSize ) mCam.orthographicSize = orthoSize;
				mCam.enabled = true;
			}else{
				mCam.enabled = false;
			}
		}
	}
}
