/*
 * Drives the player character as a state machine with Idle, Walk, Airborne, Land and Hurt states,
 * using State_EnterState, State_SuperUpdate and State_ExitState methods. Each state method only
 * sets moveDirection, animator parameters and transitions. LateGlobalSuperUpdate then applies the
 * movement through the CharacterController, scaled by moveSpeed, and expires the attack timers.
 * TakeDamage is the entry point from other objects: it charges HUDEnergy.energy, decides between a
 * flinch and a knockdown, and forces the Hurt state. Static fields expose the single player
 * instance, transform and collider.
 */
using UnityEngine;
using System.Collections;

public class Player : SuperStateMachine
{
  enum PlayerStates { Idle, Walk, Airborne, Land, Hurt };
  
  public Renderer[] rend = new Renderer[0];
  public static Transform trans;
  public static Collider col;
  
  public static Player player;
  
  public Transform playerDir;
  public PlayerCamera playerCam;
  
  public AudioClip[] sfx;
  public AudioClip[] sfxFootstep;
  
  public CapsuleCollider caneCollider;
  public PlayerCaneCollider playerCaneCollider;
  
  public Material bodyMat;
  float lastDarkness;
  
  private Animator animator;
  private CharacterController charCtrl;
  private AudioSource audioSource;
  private FacialExpression face;
  
  public GameObject pauseMenu;
  
  public Transform lookPoint;
  
  /// <summary>
  /// moveDirection components are in these small units, and the move step multiplies them by
  /// moveSpeed, so maxFallSpeed -4 becomes 112 units per second.
  /// </summary>
  float maxDarkness = 0.4f, moveSpeed = 28f, slowSpeed = 0.16f, jumpSpeed = 1.8f, jumpShort = 0.5f, gravity = 4f, maxFallSpeed = -4f,
  airSpeed, airSpeedMulti = 1.2f;
  
  GameObject model;
  
  public InputController input { get; private set; }
  
  Vector3 moveDirection = Vector3.zero;
  bool clamped = true, firstGrounded = false;
  
  public Vector3 MoveDirection
  {
  	get{return moveDirection;}
  }
  
  public float FootPressure { get; private set; }
  float landTime, animDamp, animDampMove = 0.03f;
  
  float idleTime, idleWait = 10f;
  
  bool canAttack = true;
  int attack = 0, attackSpecial = 0;
  float[] attackWait = { 0.52f, 0.67f, 0.92f },
  attackSpecialWait = { 0.3f };
  float attackTimeTilFinish, attackTimeTilCombo, attackWaitCombo = 0.3f, attackSpecialFinish;
    
  public bool invincible = false;
  /// <summary>
  /// A hit knocks the player down when the accumulated hurtKnock exceeds hurtKnockLimit, so 2 or
  /// more knock points are needed.
  /// </summary>
  int hurtKnock = 0, hurtKnockLimit = 1;
  float hurtTime;
  int hurtMidCheck = 0;
  
  Vector3 hurtDir;
  float hurtKnockLaunch = 1f, hurtStun = 1f, hurtStunKnock = 1.3f;
  
  void Awake()
  {
  	trans = transform;
  	col = GetComponent<Collider>();
  	
  	player = this;
    animator = transform.Find("Model").GetComponent<Animator>();
    model = transform.Find("Model").gameObject;
    
    charCtrl = GetComponent<CharacterController>();
    input = GetComponent<InputController>();
    audioSource = GetComponent<AudioSource>();
    face = GetComponent<FacialExpression>();
    
    currentState = PlayerStates.Idle;
    
    StartCoroutine(Blink());
  }
  
  Vector2 blinkTime = new Vector2(1f, 6f);
  WaitForSeconds blinkOpen = new WaitForSeconds(0.075f);
  
  /// <summary>
  /// Waits a random 1–6 s, then closes the eyes for 0.075 s and reopens them before restarting
  /// itself. It leaves the face alone during Hurt, which sets its own eyes.
  /// </summary>
  IEnumerator Blink()
  {
  	yield return new WaitForSeconds(Random.Range(blinkTime.x, blinkTime.y));
  	
  	if ( !currentState.Equals(PlayerStates.Hurt) )
  	face.OffsetEyes(2);
  	
  	yield return blinkOpen;
  	
  	if (!currentState.Equals(PlayerStates.Hurt))
  	face.OffsetEyes(0);
  	
  	StartCoroutine(Blink());
  }
  
  void Update()
  {
  	gameObject.SendMessage("SuperUpdate", SendMessageOptions.DontRequireReceiver);
  	
  	if (transform.position.y < -200f)
  		transform.position = Vector3.zero;

	// Darkness is clamped to 0.4–1, and the shared body material is regreyed only when the value
	// changes, so most frames skip the material write.
	DataManager.GetFile().darkness = Mathf.Clamp(DataManager.GetFile().darkness, maxDarkness, 1f);
	if (lastDarkness != DataManager.GetFile().darkness)
	{
		bodyMat.color = Color.HSVToRGB(0f, 0f, DataManager.GetFile().darkness);
		lastDarkness = DataManager.GetFile().darkness;
	}
  }
  
  void OnApplicationQuit()
  {
  	bodyMat.color = Color.HSVToRGB(0f, 0f, 1f);
  }
  
  /// <summary>
  /// The first call counts as grounded and only sets the flag; every later call asks the
  /// CharacterController.
  /// </summary>
  bool MaintainingGround()
  {
  	return (firstGrounded ? charCtrl.isGrounded : firstGrounded = true);
  }
  
  /// <summary>
  /// A hit that takes energy from above 1 to 0 or below leaves the player at 1 and knocks them
  /// down: with 20 energy, 30 damage leaves 1. Only a hit taken at 1 or below can kill.
  /// </summary>
  public void TakeDamage(int damage, Vector3 dir, int knock = 0)
  {
  	if (invincible)
  		return;
  	
  	hurtKnock += knock;
  	dir.y = 0f;
  	hurtDir = dir.normalized;
  	
  	float energyTemp = HUDEnergy.energy;
  	HUDEnergy.energy -= damage;
  	if (energyTemp > 1f && HUDEnergy.energy <= 0)
  	{	
  		HUDEnergy.energy = 1;
	  	hurtKnock = hurtKnockLimit + 1;
  	}
  	
  	// Any hit taken in the air becomes a knockdown.
  	if (!MaintainingGround())
  		hurtKnock = hurtKnockLimit + 1;
  	
  	if (HUDEnergy.energy <= 0)
  	{
  		hurtKnock = hurtKnockLimit + 1;
  		
  		if (model.activeSelf)
  			animator.SetBool("dead", true);
  	}
  	
  	currentState = PlayerStates.Hurt;
  }
  
  bool caneAttackMobile = false;
  
  /// <summary>
  /// condition caps the combo length: Idle allows three swings, Walk and Airborne one. The timers
  /// come from attackWait: the first swing ends 0.52 s after the press and accepts the next press
  /// after 0.22 s.
  /// </summary>
  void CaneAttack(int condition, int amount)
  {
  	if (attackSpecial > 0 || !model.activeSelf)
  		return;
  	
  	if (input.Attack(1) && canAttack && attack < condition &&
  	    !animator.IsInTransition(1) && !animator.IsInTransition(2))
    {
    	canAttack = false;
    	
    	caneAttackMobile = !currentState.Equals(PlayerStates.Idle);
    	if (model.activeSelf)
    		animator.SetBool("caneAttackMobile", caneAttackMobile);
    	
    	KillIdle();
    	
    	attackTimeTilCombo = Time.time + attackWait[attack] - attackWaitCombo;
    	attackTimeTilFinish = Time.time + attackWait[attack];

    	// The combo counter is incremented before it is sent to the animator, so the first swing
    	// sends 1.
    	if (model.activeSelf) animator.SetInteger("attack", attack += 1);
    }
  }
  
  /// <summary>
  /// Returns true only when a special attack starts. Special 1 is refused mid-combo, with 4 or more
  /// SplashMine present, or with no energy left in weapon 0.
  /// </summary>
  bool SpecialAttack(int id)
  {
  	if (attack > 0)
  		return false;
  	
  	if (id == 1)
  	{
  	if (SplashMine.Count >= 4 || HUDWeapon.energy[0] <= 0f)
  			return false;
  	}
  	
  	if (input.Special(1) && attackSpecial == 0)
	{
		KillIdle();
		
		attackSpecial = id;
		attackSpecialFinish = Time.time + attackSpecialWait[id - 1];
		if (model.activeSelf) animator.SetInteger("attackSpecial", id);
		
		return true;
	}
	
	return false;
  }
  
  void KillIdle()
  {
  	idleTime = Time.time + idleWait;
  	if (model.activeSelf) animator.SetInteger("idle", 0);
  }
  
  void Pause()
  {
  	if (input.Start() && pauseMenu != null && !Fader.IsFading)
  	{
  		pauseMenu.SetActive(true);
  	}
  }
  
  protected override void EarlyGlobalSuperUpdate() {}
  
  bool backOff = false;
  
  /// <summary>
  /// A cane-swing bounce pushes back only during a standing combo swing. Other callers always push
  /// back, but the flag is cleared every frame, so pushback lasts only while BackOff keeps being
  /// called.
  /// </summary>
  public void BackOff(bool caneSwing)
  {
  	if (caneSwing)
  	{
  		if (attack > 0 && attack < 4 && !caneAttackMobile)
  			backOff = true;
  	}
  	else
  	{
  		backOff = true;
  	}
  }
  
  protected override void LateGlobalSuperUpdate()
  {
  	// Pushback replaces the normal move for the frame, moving backward and downward. While
  	// airborne it waits until the player stops rising.
  	if (backOff && (!currentState.Equals(PlayerStates.Airborne) || moveDirection.y <= 0f))
  	{
	  	Vector3 backDir = -transform.forward;
	  	backDir.y = -1f;
	  	
	  	charCtrl.Move(backDir * moveSpeed * Time.deltaTime);
  	}
  	else
  	{
	  	// Grounded states hold y at -1 so the controller keeps pressing into the ground and
	  	// isGrounded stays true on slopes and steps.
	  	if (clamped && moveDirection.y != -1f)
	    	moveDirection.y = -1f;
	  	
	  	if (Time.timeScale > 0f)
	  		charCtrl.Move(moveDirection * moveSpeed * Time.deltaTime);
  	}
  	
  	backOff = false;
  	
  	// Re-enables input once the combo window opens, then resets the combo to 0 when the swing
  	// finishes.
  	if (!canAttack && attackTimeTilCombo < Time.time)
  		canAttack = true;
  	
  	if (attack > 0 && attackTimeTilFinish < Time.time)
  	{
  		if (model.activeSelf)
  			animator.SetInteger("attack", attack = 0);
  	}
  	
  	if (attackSpecial > 0 && attackSpecialFinish < Time.time)
	{
		if (model.activeSelf)
  			animator.SetInteger("attackSpecial", attackSpecial = 0);
	}
	
  	// Pausing is blocked once energy reaches zero, while the game-over sequence runs.
  	if (HUDEnergy.energy > 0)
  		Pause();
  }
  
  // ---------------------
  // -- Idle State --
  // ---------------------
  void Idle_EnterState()
  {
    clamped = true;
    
    idleTime = Time.time + idleWait;
  }
  
  /// <summary>
  /// Movement and jumping are ignored while a cane combo or special attack is running or animator
  /// layer 1 is not in "New State", so the swing plays in place.
  /// </summary>
  void Idle_SuperUpdate()
  {
    //if not grounded, then set to Airborne state
  	if (!MaintainingGround())
    {
      currentState = PlayerStates.Airborne;
      return;
    }
  	//if movement control, then set to Move state
  	else if ( (attack == 0 || attack > 3) &&
  	         model.activeSelf && animator.GetCurrentAnimatorStateInfo(1).IsName("New State") && attackSpecial == 0 )
  	{
    	//if moving, then set to Move state
    	if (input.Axis1() != Vector3.zero)
      	{
      		currentState = PlayerStates.Walk;
      		return;
      	}
    	//if jumping, then set to Airborne state
    	else if (input.Jump())
      	{
      		currentState = PlayerStates.Airborne;
      		return;
      	}
  	}
  	
  	moveDirection = Vector3.zero;
  	if (model.activeSelf)
  		animator.SetFloat("moveSpeed", moveDirection.magnitude, animDamp, Time.deltaTime);
  	
  	//if not moving for a bit, sit
  	if (idleTime < Time.time && model.activeSelf)
  		animator.SetInteger("idle", 1);
  	
  	CaneAttack(3, 1);
  	SpecialAttack(1);
  	
  	//interact
  	if (input.Etc(1) && attack == 0 && !PlayerCamera.This.Snapping)
  	{
  		// Casts 3 units forward from 2 units above the feet, hitting only the Interactable layer.
  		Vector3 castStart = transform.position + Vector3.up * 2f, 
		castDir = transform.forward * 1f;
		RaycastHit hit;
		if (Physics.Raycast(new Ray(castStart, castDir), out hit, 3f, 1 << LayerMask.NameToLayer("Interactable")))
		{
			// GetComponent returns null when the interface is missing, so the resulting exception
			// is caught and logged instead of halting the update.
			try { hit.transform.GetComponent<IInteractable>().Interact(); }
			catch
			{
				Debug.LogError("No IInteractable attached to Interactable layer object?");
			}
		}
  	}
  }
  
  void Idle_ExitState()
  {
    if (model.activeSelf)
    	animator.SetInteger("idle", 0);
  }
  
  // ---------------------
  // -- Walk State --
  // ---------------------
  void Walk_EnterState()
  {
    clamped = true;
    
    animDamp = animDampMove;
  }
  
  void Walk_SuperUpdate()
  {
    //if not grounded, then set to Airborne state
  	if (!MaintainingGround())
    {
      currentState = PlayerStates.Airborne;
      return;
    }
    //if jumping, then set to Airborne state
    else if (input.Jump())
    {
      	currentState = PlayerStates.Airborne;
      	return;
    }
    //no more movement control, then set to Idle state
    else if (input.Axis1() == Vector3.zero)
    {
      currentState = PlayerStates.Idle;
      return;
    }
    
    //direction character has moved
    moveDirection = Vector3.zero;
    // Input is turned into world space by playerDir, so movement is relative to that transform.
    moveDirection = playerDir.TransformDirection(input.Axis1());
    
    // Holding Etc(0) keeps the direction but sets the speed to 0.16.
    if (input.Etc(0))
    	moveDirection = moveDirection.normalized * slowSpeed;
    
    if (model.activeSelf)
    	animator.SetFloat("moveSpeed", moveDirection.magnitude, animDamp, Time.deltaTime);
    
    	FootPressure = moveDirection.magnitude;
    
    Vector3 localRot = transform.eulerAngles;
	// Faces the model along the move vector: a move of (1, 0, 0) gives 90 degrees.
	localRot.y = (Mathf.Atan2(moveDirection.x, moveDirection.z) * Mathf.Rad2Deg);
	transform.eulerAngles = localRot;
    
    CaneAttack(1, 4);
    
    // A special attack started while walking drops back to Idle, which stops the movement.
    if (SpecialAttack(1))
    {
    	currentState = PlayerStates.Idle;
    	return;
    }
  }
  
  // ---------------------
  // -- Airborne State --
  // ---------------------
  void Airborne_EnterState()
  {
    clamped = false;
    
    // Steering acceleration in the air comes from the take-off speed squared, taken before the 1.2
    // boost: walking at speed 1 gives 1.2 per second.
    airSpeed = moveDirection.sqrMagnitude * airSpeedMulti;
    //maintain forward momentum
    moveDirection.x *= airSpeedMulti;
    //enable jump boost
    moveDirection.y = jumpShort;
    //maintain side momentum
    moveDirection.z *= airSpeedMulti;
    
    //non-cancellable jump (if so choose), check only when pressed
    if (input.Jump())
    {
    	moveDirection.y = jumpSpeed;
    	audioSource.clip = sfx[0];
    	audioSource.Play();
    }
    
    if (model.activeSelf)
    	animator.SetFloat("moveSpeed", (new Vector3(moveDirection.x, 0f, moveDirection.z)).magnitude );
    
    if (model.activeSelf)
    	animator.SetBool("isGrounded", false);
    	
    FootPressure = 1f;
  }
  
  void Airborne_SuperUpdate()
  {
    // if charCtrl reports as hit the ground, then go Land state
    if (MaintainingGround())
    {
      currentState = PlayerStates.Land;
      return;
    }
    
    //control of the jump height
    if (!input.Jump(0) && moveDirection.y > jumpShort && Time.timeScale > 0f)
      moveDirection.y = jumpShort;
    
    //if input is detected and midair, move towards direction
    if (input.Axis1() != Vector3.zero)
    {
      Vector3 moveVel = new Vector3(playerDir.TransformDirection(input.Axis1()).x * airSpeedMulti, moveDirection.y,
      playerDir.TransformDirection(input.Axis1()).z * airSpeedMulti);
      // MoveTowards limits how quickly input can redirect horizontal momentum in the air, while
      // the vertical speed is carried through unchanged.
      moveDirection = Vector3.MoveTowards(moveDirection, moveVel, airSpeed * Time.deltaTime);
    }
    
    //apply gravity
    ApplyGravity();
    
    //for animation
    if (model.activeSelf)
    	animator.SetFloat("vertSpeed", moveDirection.y );
    	
    CaneAttack(1, 5);
  }
  
  void Airborne_ExitState()
  {
    if (model.activeSelf)
    	animator.SetBool("isGrounded", true);
  }
  
  // ---------------------
  // -- Land State --
  // ---------------------
  void Land_EnterState()
  {
    clamped = true;
    
    //no moving around during this state
    animDamp = 0f;
    
    //calculate land time based on velocity (to allow a light landing on small falls to not lock up player movement)
    landTime = Time.time + Mathf.Abs(moveDirection.y) * Mathf.Abs(moveDirection.y) / 30f;
    
    //set as zero buffer is close to zero
    if (landTime - Time.time <= 0.095f)
    {
    	landTime = 0f;
    }
    
    moveDirection.y = 0f;
  }
  
  void Land_SuperUpdate()
  {
  	if (!MaintainingGround())
    {
      currentState = PlayerStates.Airborne;
      return;
    }
    
    //end of land wait, then back to normal
    if (Time.time < landTime)
    {
    	moveDirection = Vector3.zero;
    	return;
    }
    
  	// The "landed" trigger fires only once the lock ends, and the state returns to Idle the same
  	// frame.
  	if (model.activeSelf)
    	animator.SetTrigger("landed");
    
    if (MaintainingGround())
    {
      currentState = PlayerStates.Idle;
      return;	//dont run any other code after state change
    }
  }
  
  void Land_ExitState()
  {
    if (model.activeSelf)
    	animator.SetBool("isGrounded", true);
  }
  
  // ---------------------
  // -- Hurt State --
  // ---------------------
  void Hurt_EnterState()
  {
  	moveDirection = Vector3.zero;
  	if (model.activeSelf)
    	animator.SetFloat("moveSpeed", moveDirection.magnitude);
    	
	if (model.activeSelf)
		animator.SetInteger("idle", 0);
	
	if (model.activeSelf)
  	animator.SetInteger("attack", attack = 0);
  	animator.SetInteger("attackSpecial", attackSpecial = 0);
  	animator.Play("New State", 1); animator.Play("New State", 2); animator.Play("New State", 3);
  	playerCaneCollider.StopAll();
	
	face.OffsetMouth(2); face.OffsetEyes(3);
	
	// The player is pushed opposite the hit direction passed to TakeDamage.
	moveDirection = -hurtDir;
	hurtTime = Time.time + hurtStun;
		
  	// A knockdown launches upward ungrounded and makes the player invincible until FlashDamage
  	// ends. A flinch stays grounded.
  	if (hurtKnock > hurtKnockLimit)
  	{
  		if (model.activeSelf) animator.SetTrigger("hurtKnock");
  		if (model.activeSelf) animator.SetBool("isGrounded", false);
  		moveDirection.y = hurtKnockLaunch;
  		clamped = false;
  		
  		invincible = true;
  		audioSource.clip = sfx[2];
		audioSource.Play();
  	}
  	else
  	{
  		if (model.activeSelf) animator.SetTrigger("hurt");
  		
  		moveDirection.y = -1f;
  		
  		audioSource.clip = sfx[1];
		audioSource.Play();
  	}
  	
  	// Knock points are cleared, so each knockdown needs fresh hits to build up.
  	hurtKnock = 0;
  }
  
  void Hurt_SuperUpdate()
  {
  	if (invincible)
  	{
  		// The launch starts at y 1 and gravity lowers it, so this runs once, on the first grounded
  		// frame after the player starts to fall.
  		if (MaintainingGround() && moveDirection.y < hurtKnockLaunch && hurtMidCheck == 0)
		{
			hurtMidCheck = 1;
			
			clamped = true;
			if (model.activeSelf) animator.SetBool("isGrounded", true);
			
			moveDirection = Vector3.zero;
			
			face.OffsetMouth(0);
			
			hurtTime = Time.time + hurtStunKnock;
			audioSource.clip = sfx[3];
			audioSource.Play();
			
			// With no energy left, recovery is pushed 500 s away so the player stays down while
			// the screen fades and the game-over scene loads.
			if (HUDEnergy.energy <= 0)
			{
				hurtTime = Time.time + 500f;
				
				Fader.Fade(3f, 1f, 0f, 0f, Color.clear, true);
		        SceneHandler.ChangeScene("sceneGameOver", -1);
			}
		}
  		
  		ApplyGravity();
  		
  		if (hurtTime < Time.time && clamped)
  		{
  			//time to recover
  			currentState = PlayerStates.Idle;
  			return;
  		}
  		else if (hurtTime - (hurtStunKnock * 0.5f) < Time.time && hurtMidCheck == 1)
  		{
  			hurtMidCheck = 2;
  			
  			StartCoroutine(FlashDamage());
  			face.OffsetEyes(0);
  		}
  	}
  	else
  	{
  		if (!MaintainingGround())
    	{
      		currentState = PlayerStates.Airborne;
      		return;
    	}
    	
    	if (hurtTime < Time.time)
  		{
  			//time to recover
  			currentState = PlayerStates.Idle;
  			return;
  		}
    	else if (hurtTime - (hurtStun * 0.8f) < Time.time && hurtMidCheck == 0)
		{
  			hurtMidCheck = 1;
  			
  			moveDirection = Vector3.zero;
  			
  			face.OffsetMouth(0);
  		}
  	}
  }
  
  void Hurt_ExitState()
  {
  	face.OffsetMouth(0);
  	face.OffsetEyes(0);
  	
  	// Resetting the mid-stun step lets the next hurt run its one-off steps again.
  	hurtMidCheck = 0;
  }
  
  // ------------------------
  // -- Common Functions --
  // ------------------------
  void ApplyGravity()
  {
      //if we bump into something above, stop the jump ascent
      if((charCtrl.collisionFlags & CollisionFlags.Above) != 0 && moveDirection.y > 0)
	  {
		moveDirection.y = 0;
	  }
	  
	  //apply gravity acceleration to vertical speed (body is going down, so it's in the negative y axis)
      moveDirection.y -= gravity * Time.deltaTime;

      //clamp to max fall speed
      if (moveDirection.y < maxFallSpeed)
        moveDirection.y = maxFallSpeed;
  }
  
  void FlashRenderers(bool tf)
  {
  	for (int a = 0; a < rend.Length; a++)
		rend[a].enabled = tf;
  }
  
  IEnumerator FlashDamage()
  {
  	// Toggles the renderers every frame for about 2 s, then restores them and ends invincibility.
  	for (float b = 0f; b <= 2f; ) 
  	{
  		FlashRenderers(!rend[0].enabled);
  		yield return null; b += Time.deltaTime;
  	}
  	FlashRenderers(true);
  	
  	invincible = false;
  	hurtKnock = 0;
  }
}
