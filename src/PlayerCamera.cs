using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Owns the follow rig: free turning, pitch zoom, snaps for talks, and hiding walls between the
/// camera and the cast points.
/// </summary>
public class PlayerCamera : MonoBehaviour {
	//header
	public static PlayerCamera This;
	private GameObject playerModel;
	private Transform player;
	private Transform myCamera;
	private Transform playerDir;
	private InputController input;
	public static bool MOUSE = true;
	public static bool INVERSE_H = false;
	public static bool INVERSE_V = true;
	
	private bool canFreeRotate = true;
	/// <summary>
	/// Snap time is this many seconds per degree of turn. For example, 0.002 * 90 degrees gives
	/// 0.18 s.
	/// </summary>
	private float snapSpeed = 0.002f; 					// default of 0.002 | Higher float for a slower camera spin on snap
	private Vector3 clampRotX = new Vector3(-40f, 0f, 60f);	// -40 max down, 60 max up, 33 default
	private Vector3 clampCamZ = new Vector3(6f, -13f, -7f);
	Vector3 rotMove;											// Mouse move variable
	private Vector2 rotSpeedMouse = new Vector2(600f, 400f);
	private Vector2 rotSpeedGamepad = new Vector2(200f, 150f);
	private float rotSpeedSlow = 0.25f;						// Speed modifier when holding Etc. Button (was r shift)
	private Vector3 camPosDefault = new Vector3(0f, 0f, -13f);
	Quaternion camRotDefault = Quaternion.Euler(5f, 0f, 0f);
	private Transform focusPoint;
	private Transform camPosFocus;
	public bool Snapping { get; private set;}
	private Talkable myInteraction;
	//wall clip
	private LayerMask wallLayer;
	private Transform[] wallCast = new Transform[2];
	/// <summary>
	/// Static and shared by both cast points, so WallClip can tell whether the two lines hit the
	/// same wall.
	/// </summary>
	public static WallCast[] hitWall = new WallCast[2];
	
	//main
	void Start() {
		This = this;
		player = GameObject.Find("Player").transform;		//player object
		playerModel = player.Find("Model").gameObject;		//player model object
		myCamera = Camera.main.transform;					//player current camera
		playerDir = transform.Find("Player Direction");		//player direction parent for WASD input
		input = GetComponent<InputController>();			//player input controller for Etc. Button before inputs are set
		transform.rotation = player.rotation;				//this.rotation to match player
		transform.rotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, 0f); //reset rotZ - clean code
		rotMove = transform.eulerAngles;
		
		wallLayer = 1<<LayerMask.NameToLayer("WallCast");	//cast layer for wall collision check
		wallCast[0] = transform.Find("WallCastL");			//Left wall casting point
		wallCast[1] = transform.Find("WallCastR");			//Right wall casting point
	}

	void Update () {
		
		//toggle mouse edge rotation
		if(Input.GetKeyDown(KeyCode.F5)) MOUSE = !MOUSE;
		
		//freemove
		if(canFreeRotate && !InputController.disabled) {
			float gamepadH = Input.GetAxis("Horizontal2") * rotSpeedGamepad.x;
			float gamepadV = Input.GetAxis("Vertical2") * rotSpeedGamepad.y;
			
			Vector3 mp = CameraRez.MousePosition;
			int width = CameraRez.ScreenWidth, height = CameraRez.ScreenHeight;
			// Maps x to -1..1, takes the distance from the centre, then subtracts 0.5. The result
			// is positive only in the outer quarter on each side. For example, width 800 and x 50
			// give (0.875 - 0.5) * 600 = 225 degrees per second.
			float mouseH = (Mathf.Abs(mp.x / width * 2f - 1f) - 0.5f) * rotSpeedMouse.x;
			float mouseV = (Mathf.Abs(mp.y / height * 2f - 1f) - 0.5f) * rotSpeedMouse.y;
			
			// Only a cursor inside the window turns the camera. Positions outside it would also
			// give values above 0.5.
			Rect screenBounds = new Rect(1,1,width-1,height-1);
			if(MOUSE && screenBounds.Contains(mp)) {
				if (mouseH > 0 || mouseV > 0) {
					if(mp.x < width/4) gamepadH = -mouseH;
					if(mp.x > width - width/4) gamepadH = mouseH;
					if(mp.y < height/4) gamepadV = mouseV;
					if(mp.y > height - height/4) gamepadV = -mouseV;
				}	
			}
			
			if(INVERSE_H) gamepadH = -gamepadH;
			// Vertical input is flipped when INVERSE_V is false. The default of true keeps the raw
			// sign.
			if(!INVERSE_V) gamepadV = -gamepadV;
			if(input.Etc(0)) { gamepadH *= rotSpeedSlow; gamepadV *= rotSpeedSlow; }
			
			Vector3 camPos = myCamera.localPosition;									//Camera zoom when looking
			// Uses last frame's pitch. At the 60 degree maximum looking up, z = -7 / 60 * 60 - 13
			// = -20, so the camera pulls back. At 0 degrees it stays at -13, the default.
			if(rotMove.x > 0f) camPos.z = clampCamZ.z/clampRotX.z * rotMove.x + clampCamZ.y;	//Looking up	
			// At the -40 degree limit looking down, z = 6 / -40 * -40 - 13 = -7, so the camera
			// moves in.
			if(rotMove.x < 0f) camPos.z = clampCamZ.x/clampRotX.x * rotMove.x + clampCamZ.y; 	//Looking down
			myCamera.localPosition = camPos;
			
			// Pitch is kept in rotMove rather than read back from eulerAngles. eulerAngles returns
			// 0..360, so a negative pitch would read as 320 and break the clamp.
			rotMove += new Vector3(gamepadV * Time.deltaTime, gamepadH * Time.deltaTime, 0);				//rotateAngle*DeltaTime for Framerate independence. This + transform.eulerAngles = rotMove
			rotMove.x = Mathf.Clamp(rotMove.x, clampRotX.x, clampRotX.z);				//min and max X rotation
			transform.eulerAngles = rotMove;
		
			if (Input.GetButtonDown("Camera Snap")) StartCoroutine(SnapToDefault());	//RB - reset cam to default if not already
		}
		//hide walls
		WallClip(0);
		WallClip(1);
	}
	
	void LateUpdate () {
		transform.position = new Vector3(player.position.x, player.position.y + 7f, player.position.z);	//camera sticks with a higher offset from player
		playerDir.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0f);							//player direction eulerAngles match camera for where they move when pressing WASD
	}
	
	//reaction from Converser
	public void Interact(Talkable tk) {
		myInteraction = tk;
		// The talk target is stored even when a snap blocks the new one, because Snap's ending
		// reads it.
		if(!canFreeRotate) return;
			
		// OnDialogEnd unsubscribes itself, so each Interact pairs with one end.
		DialogManager.OnEnd += OnDialogEnd;
		Player.player.input.disabledLocal = true;
		StartCoroutine(SnapToInteract(myInteraction.focusPoint));
	}
	
	//end dialog
	void OnDialogEnd() {
		DialogManager.OnEnd -= OnDialogEnd;
		Player.player.input.disabledLocal = false;
		StartCoroutine(SnapToDefault());
	}
	
	//snapping
	IEnumerator SnapToDefault() {
		if(Snapping) yield break;
		Snapping = true;
		canFreeRotate = false;
		yield return StartCoroutine(Snap(camPosDefault, camRotDefault, snapSpeed, true));
		yield return new WaitForSeconds(0.1f);
		canFreeRotate = true;
		Snapping = false;
	}
	IEnumerator SnapToInteract(Transform fPoint) {
		if(Snapping) yield break;
		Snapping = true;
		camPosFocus = Player.player.lookPoint;
		focusPoint = fPoint;
		canFreeRotate = false;
		// First returns to the default local pose, then moves in world space to the look point.
		yield return StartCoroutine(Snap(camPosDefault, camRotDefault, snapSpeed, true));
		Quaternion camRotFocus = Quaternion.LookRotation(focusPoint.position - camPosFocus.position);
		
		yield return StartCoroutine(Snap(camPosFocus.position, camRotFocus, snapSpeed, false));
		Snapping = false;
	}
	
	//snap algorithm
	private IEnumerator Snap (Vector3 camEndPos, Quaternion camEndRot, float sp, bool isLocal) {
		float elapsedTime = 0;						//Total time elapsed
		Quaternion rotStart = transform.rotation;	//Initial rotation
		// The rig always ends facing the player's heading.
		Quaternion rotEnd = player.rotation;		//Final rotation
		
		Vector3 camStartPos = isLocal ? myCamera.localPosition : myCamera.position;
		Quaternion camStartRot = isLocal ? myCamera.localRotation : myCamera.rotation;
		
		float spAngle = sp * Quaternion.Angle(rotStart, rotEnd);
		// When the rig is already aligned, the time comes from camera distance instead. For
		// example, 13 units * 10 * 0.002 = 0.26 s.
		sp = spAngle > 0f && !spAngle.IsZero() ? spAngle : sp * (Vector3.Distance(camStartPos, camEndPos) * 10f);
		
		while(elapsedTime < sp) {						//While time to lerp is less than snap duration
			elapsedTime += Time.deltaTime;
			
			// On the last frame t can pass 1. Slerp and Lerp clamp t, so the pose lands on the
			// end.
			transform.rotation = Quaternion.Slerp(rotStart, rotEnd, elapsedTime/sp);
			transform.rotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, 0f); //reset rotZ - clean code
			if(isLocal) {
				myCamera.localPosition = Vector3.Lerp(camStartPos, camEndPos, elapsedTime/sp);
				myCamera.localRotation = Quaternion.Slerp(camStartRot, camEndRot, elapsedTime/sp);
				if(elapsedTime/sp > 0.2f) playerModel.SetActive(true);
			} else {
				myCamera.position = Vector3.Lerp(camStartPos, camEndPos, elapsedTime/sp);
				myCamera.rotation = Quaternion.Slerp(camStartRot, camEndRot, elapsedTime/sp);
				// The model is hidden in the last 20% of the move to the look point.
				if(elapsedTime/sp > 0.8f) playerModel.SetActive(false);
			}
			yield return null;
		}
		// Re-syncs the free rotation so the next input continues from the snapped heading.
		rotMove = transform.eulerAngles;
		
		//begin convo
		if(!playerModel.activeSelf) 
			Converser.Cache[myInteraction.transform].Begin();
	}
	
	//set room openness
	void WallClip(int i) {
		Debug.DrawLine(myCamera.position, wallCast[i].position, Color.green);
		RaycastHit hit;
		if(Physics.Linecast(myCamera.position, wallCast[i].position, out hit, wallLayer)) {
			if(hitWall[i] != WallCast.Cache[hit.transform]) {
				// A wall is shown again only when the other line is not on the same wall.
				// Otherwise it would reappear while still blocking.
				if(	hitWall[i] != null && hitWall[0] != hitWall[1])
					hitWall[i].SetRenderer(true);
				hitWall[i] = WallCast.Cache[hit.transform];
				hitWall[i].SetRenderer(false);
			}
		} else if(hitWall[i] != null) {
			if(hitWall[0] != hitWall[1])
				hitWall[i].SetRenderer(true);
			hitWall[i] = null;
		}
	}
}
