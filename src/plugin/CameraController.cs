/*
 * On Awake, chooses how the tk2dCamera's first resolution override scales, from the screen's
 * aspect ratio.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	public static CameraController instance;
	private tk2dCamera mainCamera;
	void Awake()
	{
		mainCamera = this.gameObject.GetComponent<tk2dCamera>();
		// The float cast avoids integer division. For example, 768x1024 gives 0.75 ≥ 0.667, so
		// FitHeight; a narrower 640x1136 gives about 0.563, so FitWidth.
		if((float)camera.pixelWidth/camera.pixelHeight >= 2f/3)
		{
			mainCamera.resolutionOverride[0].autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.FitHeight;
		}else{
			mainCamera.resolutionOverride[0].autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.FitWidth;
		}
	}
	
	void Start () 
	{
	}
	
	void Update () 
	{
	}
}
