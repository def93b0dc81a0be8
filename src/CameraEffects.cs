using UnityEngine;

/// <summary>
/// Follow and zoom use unscaled time, so they keep moving at any time scale; the shakes use scaled
/// time and stop when it is zero.
/// </summary>
public class CameraEffects : MonoBehaviour {

	// The four states of a camera: Follow, ZoomIn, Zoom, ZoomOut
	private enum CameraZoomState {None = 0, Follow = 1, ZoomIn = 2, Zoom = 3, ZoomOut = 4};

	private CameraZoomState cameraState;

	private const float followSlideSpeed = 6.0f;
	private const float cameraZoomSlideSpeed = 6.0f;

	private float minimumFollowX = -1.0f;
	private float maximumFollowX = 1.0f;

	// During a zoom, these are the limits for the camera:
	private const float minimumZoomX = -5.0f;
	private const float maximumZoomX = 5.0f;
	private const float minimumZoomZ = -2.0f;
	private const float maximumZoomZ = 14.0f;

	private GameObject Target;

	// The current position of the camera
	private Vector3 currentPosition;
	private float currentMinX;
	private float currentMaxX;
	private float currentMinZ;
	private float currentMaxZ;

	// This is the current target position of where the camera would like to be 
	// within the restrictions of the current state
	private float targetMinX;
	private float targetMaxX;
	private float targetMinZ;
	private float targetMaxZ;

	// This is the Z coordinate on the Z axis the camera wants to follow
	private float targetPositionZ;


	// Variables for the camera's Field of View
	private float currentFOW;
	private float destinationFOW;
	private float originalFOW;
	

	// Variables needed for the camera shake
	private bool shaking;
	private float shakeMagnitude;
	private float shakeDuration;
	private float shakeTimer;
	private Vector3 shakeOffset;


	private bool frenzyShaking;
	private float frenzyShakeMagnitude;
	private float frenzyShakeDuration;
	private float frenzyShakeTimer;
	private Vector3 frenzyShakeOffset;
	
	private MotionBlur motionBlur;

	// Used to reset our camera back to its regular angle after we shake it
	private Vector3 originalAngle;
	
	/// <summary>
	/// Runs before Start, so Start copies follow limits that already match the screen shape.
	/// </summary>
	private void Awake () {

		// At aspect 0.75 or wider the follow range is zero, which pins the camera at x = 0.
		if(GetComponent<Camera>().aspect >= 0.75f)
		{
			minimumFollowX = -0.0f;
			maximumFollowX = 0.0f;
		} else
		{
			// The range widens as the screen narrows; aspect 0.5625 gives (0.1875 / 0.75) * 4.8 =
			// 1.2, so x stays within -1.2 to 1.2.
			float followLimitX = ((0.75f - GetComponent<Camera>().aspect) / 0.75f) * 4.8f;
			minimumFollowX = -followLimitX;
			maximumFollowX = followLimitX;
		}
	}

	/// <summary>
	/// A new shake replaces any running one and restarts its timer. Duration must be above zero
	/// because the fade divides by it.
	/// </summary>
	public void Shake(float magnitude, float duration) {
		shaking = true;
		shakeMagnitude = magnitude;
		shakeDuration = duration;
		shakeTimer = 0.0f;
	}

	public void FrenzyShake(float magnitude, float duration) {
		frenzyShaking = true;
		frenzyShakeMagnitude = magnitude;
		frenzyShakeDuration = duration;
		frenzyShakeTimer = 0.0f;
	}

	public void DeactivateFrenzy() {
		frenzyShaking = false;
		frenzyShakeTimer = frenzyShakeDuration;
	}
	
	// Used to start the camera zooming in on some coordinates to a certain size
	public void ActivateZoomIn(float fieldOfView){
		cameraState = CameraZoomState.ZoomIn;
		destinationFOW = fieldOfView;

		targetMinX = minimumZoomX;
		targetMaxX = maximumZoomX;
		targetMinZ = minimumZoomZ;
		targetMaxZ = maximumZoomZ;
		// The z target is 8 units behind the player at the moment of the call and does not track
		// the player afterwards. Without a player it is 0.
		if (Target != null) {
			targetPositionZ = Target.transform.position.z - 8.0f;
		} else {
			targetPositionZ = 0.0f;
		}
	}
	
	// Starts the camera zooming out back to its original state
	public void ActivateZoomOut() {
		// The bounds ease back to the follow range. The state returns to Follow once the field of
		// view is within 0.1 of its original value.
		cameraState = CameraZoomState.ZoomOut;
		destinationFOW = originalFOW;
		
		targetMinX = minimumFollowX;
		targetMaxX = maximumFollowX;
		targetMinZ = 0.0f;
		targetMaxZ = 0.0f;
		targetPositionZ = 0.0f;
	}
	
	// Use this for initialization
	void Start () {
		motionBlur = GetComponent<MotionBlur> ();
		originalAngle = transform.eulerAngles;

		currentPosition = transform.position;
		cameraState = CameraZoomState.Follow;
	
		currentFOW = GetComponent<Camera>().fieldOfView;
		destinationFOW = 45;
		originalFOW = GetComponent<Camera>().fieldOfView;

		Target = GameObject.FindWithTag ("Player");
		currentMinX = minimumFollowX;
		currentMaxX = maximumFollowX;
		currentMinZ = 0.0f;
		currentMaxZ = 0.0f;
		targetMinX = minimumFollowX;
		targetMaxX = maximumFollowX;
		targetMinZ = 0.0f;
		targetMaxZ = 0.0f;
		targetPositionZ = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		UpdateCameraShake();
		UpdateCameraZoom();
	}
	
	// Updates the local variables which tell Unity to apply the shake to the camera if one is needed
	private void UpdateCameraShake() {
		// Both shakes fade with the square of elapsed time; halfway through, the strength is 1 -
		// 0.5 * 0.5 = 75% of the starting magnitude.
		if (frenzyShaking) {
			frenzyShakeTimer += Time.deltaTime;
			if (frenzyShakeTimer >= frenzyShakeDuration) {
				frenzyShaking = false;
				frenzyShakeTimer = frenzyShakeDuration;
			}
			float frenzyFactor = frenzyShakeTimer / frenzyShakeDuration;
			float frenzyMagnitude = frenzyShakeMagnitude * (1.0f - frenzyFactor * frenzyFactor);
			
			frenzyShakeOffset = new Vector3(NextFloat(), NextFloat(), NextFloat()) * frenzyMagnitude;
			
			// since the game might be shaking, the current angle will always be shaking, so the shake starts from the original angle.
			transform.eulerAngles = originalAngle;
			
			transform.eulerAngles += frenzyShakeOffset;

						
		}
		if (shaking) {
			shakeTimer += Time.deltaTime;
			if(shakeTimer >= shakeDuration) {
				shaking = false;
				shakeTimer = shakeDuration;
			}
			
			float factor = shakeTimer / shakeDuration;
			float magnitude = shakeMagnitude * (1.0f - factor * factor);
			
			shakeOffset = new Vector3(NextFloat(), NextFloat(), NextFloat()) * magnitude;
			// When a frenzy is running, this shake is added on top of the frenzy rotation instead
			// of starting from originalAngle.
			if(!frenzyShaking){
				transform.eulerAngles = originalAngle;
			}
			transform.eulerAngles += shakeOffset;

		}

		// With neither shake active, the angle snaps back to its original value every frame.
		if (!shaking && !frenzyShaking) {
			transform.eulerAngles = originalAngle;
		}
	}
	
	// Checks which zoom state the camera is in
	// and sets the camera coordinates to where they should be for that particular state.
	private void UpdateCameraZoom(){
		switch(cameraState){
		case CameraZoomState.None:
			break;
		case CameraZoomState.Follow:
			UpdateFollow ();
			break;
		case CameraZoomState.ZoomIn:
			// Position is updated before the field of view on every zoom frame.
			UpdateZoom();
			UpdateZoomIn();
			break;
		case CameraZoomState.ZoomOut:
			UpdateZoom();
			UpdateZoomOut();
			break;
		case CameraZoomState.Zoom:
			UpdateZoom();
			break;
		}
	}
	
	// During a follow state we set our camera's position based on where the player's coordinates lie
	private void UpdateFollow(){
		//Our x-coordinate only cares about the x-coordinate of the target
		if (Target != null) {
			// This is an exponential ease; at 60 fps, 6 * (1/60) moves the camera 10% of the
			// remaining gap each frame.
			currentPosition.x += (Target.transform.position.x - currentPosition.x) * followSlideSpeed * Time.unscaledDeltaTime;
		}
		else currentPosition.x += (0.0f - currentPosition.x) * followSlideSpeed * Time.unscaledDeltaTime;
		currentPosition.z += (targetPositionZ - currentPosition.z) * followSlideSpeed * Time.unscaledDeltaTime;
		
		// Each of our upper and lower positions on all our axis is updated
		currentMinX += (targetMinX - currentMinX) * followSlideSpeed * Time.unscaledDeltaTime;
		currentMaxX += (targetMaxX - currentMaxX) * followSlideSpeed * Time.unscaledDeltaTime;
		currentMinZ += (targetMinZ - currentMinZ) * followSlideSpeed * Time.unscaledDeltaTime;
		currentMaxZ += (targetMaxZ - currentMaxZ) * followSlideSpeed * Time.unscaledDeltaTime;
		
		// And we clamp the position to these boundaries
		currentPosition.x = Mathf.Clamp(currentPosition.x, currentMinX, currentMaxX);
		currentPosition.z = Mathf.Clamp(currentPosition.z, currentMinZ, currentMaxZ);
		
		//Our new zoom position is updated and set
		this.transform.position = currentPosition;
	}
	
	// Our zoomIn state
	private void UpdateZoomIn() {
	
		// Our FOW then moves towards the destinationFOW
		float deltaFOW = destinationFOW - currentFOW;
		currentFOW += deltaFOW * cameraZoomSlideSpeed * Time.unscaledDeltaTime;
		
		// When the difference is small enough, we're done zooming and switch to the zoom state
		if(Mathf.Abs(deltaFOW) <= 0.1f) {
			currentFOW = destinationFOW;
			
			ActivateZoom();
		}
		
		// And we set the finalized FOW
		this.GetComponent<Camera>().fieldOfView = currentFOW;		
	}
	
	// Zooming out is almost a complete reverse of zooming in, only we switch to the follow state at the end
	private void UpdateZoomOut() {
		float deltaFOW = destinationFOW - currentFOW;
		currentFOW += deltaFOW * cameraZoomSlideSpeed * Time.unscaledDeltaTime;
		
		if(Mathf.Abs(deltaFOW) <= 0.1f) {
			currentFOW = destinationFOW;
			
			ActivateFollow();
		}
		this.GetComponent<Camera>().fieldOfView = currentFOW;		
	}
	
	// When we are zooming (in/out or just zooming), we update everything as if we were following
	private void UpdateZoom() {
		UpdateFollow();
	}
	
	// Activates the follow state which updates the camera's Update call
	private void ActivateFollow(){
		cameraState = CameraZoomState.Follow;
	}
	
	// Activates the zoom state which updates the camera's Update call
	private void ActivateZoom(){
		cameraState = CameraZoomState.Zoom;
	}
	
	// Returns a random value between -1.0f and 1.0f which is used for our screen shake
	private float NextFloat() {
		return Random.Range(-1.0f, 1.0f);
	}


		/// <summary>
		/// This uses the MotionBlur fetched in Start, so calling it before Start, or on an object
		/// without a MotionBlur, fails.
		/// </summary>
		public	void Blur(float blurAmount, bool extraBlur){
		motionBlur.blurAmount = blurAmount; //default = 0.5f
		motionBlur.extraBlur = extraBlur; //default = false
	}
}
