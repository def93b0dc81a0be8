/*
 * Drives the player ship: Update turns touch input into movementVector, adds the dash impulse held
 * in forwardDash, tilts the ship, moves a cached position kept inside the camera view on the y = 0
 * plane, and fires twin bullets. A double tap opens an ability menu that almost freezes time; its
 * buttons start a barrel roll, forward dash or time slow, each costing 25 of energyAmount, which
 * starts at 25 and gains 3 per pickup up to 100. The roll and dash coroutines bend Time.timeScale
 * but leave it alone while time slow runs. PlayerHealth and PlayerBullet read the public flags.
 */
using System.Collections;
using UnityEngine;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Used in Update as degrees of bank (z rotation) per unit of sideways movement; maxZRotation
    /// below is both the pitch per unit of forward movement and the pitch limit.
    /// </summary>
    const float maxXRotation = 45f;
    const float maxZRotation = 20f;
    const float barrelRollSpeed = 1000f;
    /// <summary>
    /// A roll spins two full turns at 1000 degrees per second of scaled time; because time itself
    /// slows during the roll, it takes longer than 0.72 real seconds.
    /// </summary>
    const float barrelRollAngle = 720f;
    /// <summary>
    /// Deepest dip in Time.timeScale during a roll or dash: the sine peaks at 1, giving 1 - 0.7 =
    /// 0.3.
    /// </summary>
    const float barrelRollTimeSlowLimit = 0.7f;
    /// <summary>
    /// Counted in unscaled seconds, so time slow lasts 3.3 real seconds even though the game runs
    /// at one tenth speed.
    /// </summary>
    const float timeSlowDuration = 3.3f;
    /// <summary>
    /// Each of the dash's two phases lasts 0.3 scaled seconds; the momentum is added to forward
    /// movement as +3.5 in the first phase and -3.5 in the second.
    /// </summary>
    const float forwardDashDuration = 0.3f;
    const float forwardDashMomentum = 3.5f;
    const float maxEnergy = 100f;
    const float barrelRollEnergy = 25f;
    const float timeSlowEnergy = 25f;
    const float forwardDashEnergy = 25f;
    const float zoomFOW = 50f;
    /// <summary>
    /// Converts a finger's per-frame pixel delta into movement units: a 10 px move gives 1.2, and
    /// anything longer than 2.5 is clamped in Update.
    /// </summary>
    const float touchDampen = 0.12f;

    /// <summary>
    /// Authoritative ship position: Update moves and clamps this copy and then writes it to
    /// transform, so any other change to transform.position is overwritten the next frame.
    /// </summary>
    Vector3 position;
    Vector3 movementVector;
    Vector3 rotationVector;
    public float MovementSpeed;
    float shotTimer;
    public float ShotRate;
    public GameObject Bullet;
    public GameObject LeftMuzzle;
    public GameObject RightMuzzle;
    public GameObject Muzzles;
    float barrelRollRotation;
    bool isBarrelRolling;
    float timeSlowTimer;
    bool isTimeSlow;
    float forwardDashTimer;
    bool isForwardDashing;
    /// <summary>
    /// Extra forward speed added to movementVector.z in Update, set by TransitionIn and
    /// ForwardDashRoutine; it is added after the 2.5 magnitude clamp, so it can push the ship past
    /// that speed.
    /// </summary>
    float forwardDash;
    public GameObject WingTrail;
    public GameObject Flame;
    float energyAmount;
    public GameObject PlayerBlur;
    CameraEffects cameraEffects;
    public GameObject TimeSlowButton;
    public GameObject FireBallButton;
    public GameObject BarrelRollButton;
    public GameObject Abilities;
    Color enabledButtonColor;
    Color disabledButtonColor;
    bool isSkillsActivated;
    /// <summary>
    /// True while TransitionIn's opening glide runs; while it is set, a double tap or Space cannot
    /// open the ability menu.
    /// </summary>
    bool isTransitioningIn;
    public GameObject EnergyBar;
    EnergyBarShake energyBarShake;
    /// <summary>
    /// Short windows after a dash or roll ends in which PlayerHealth still treats the ship as
    /// dashing or rolling.
    /// </summary>
    bool isFireBallInvincible;
    bool isBarrelRollInvincible;
    
    public AudioClip ShootAudioClip;
    public AudioClip EnergyAudioClip;
    public AudioClip ActivateAbilitiesAudioClip;
    public AudioClip DeactivateAbilitiesAudioClip;
    public AudioClip BarrelRollAudioClip;
    public AudioClip FlameDashAudioClip;
    public AudioClip TimeSlowAudioClip;
    
    public bool IsBarrelRolling{
        get{
            return isBarrelRolling;
        }
    }

    public bool IsTimeSlow{
        get{
            return isTimeSlow;
        }
    }

    public bool IsForwardDashing{
        get{
            return isForwardDashing;
        }
    }

    public float EnergyAmount{
        get{
            return energyAmount;
        }
    }

    public bool IsFireBallInvincible{
        get{
            return isFireBallInvincible;
        }
    }

    public bool IsBarrelRollInvincible{
        get{
            return isBarrelRollInvincible;
        }
    }

    /// <summary>
    /// Time.timeScale is global and survives scene reloads, so a value left by the menu, an ability
    /// or PlayerHealth's death sequence is reset before anything else runs.
    /// </summary>
    void Awake()
    {
        Time.timeScale = 1f;
    }

    // Use this for initialization
    void Start()
    {
        Input.multiTouchEnabled = true;

        // Starting at ShotRate makes the first pair of bullets fire on the first Update.
        shotTimer = ShotRate;

        position = transform.position;
        rotationVector = Vector3.zero;
        barrelRollRotation = 0f;
        isBarrelRolling = false;
        timeSlowTimer = 0f;
        isTimeSlow = false;
        forwardDashTimer = 0f;
        isForwardDashing = false;
        forwardDash = 0f;
        energyAmount = 25f;

        cameraEffects = Camera.main.GetComponent<CameraEffects>();

        enabledButtonColor = new Color(1f, 1f, 1f, 0.75f);
        disabledButtonColor = new Color(1f, 1f, 1f, 0.25f); 

        // Must follow the two color assignments above, because it copies them into the button
        // materials.
        UpdateSkillButtons();

        Abilities.SetActive(false);
        isSkillsActivated = false;

        WingTrail.SetActive(false);

        StartCoroutine(TransitionIn());

        energyBarShake = EnergyBar.GetComponent<EnergyBarShake>();
        isFireBallInvincible = false;
        isBarrelRollInvincible = false;
    }

    void UpdateTouchControls(){
        
        // With the menu closed, the delta is cleared every frame, so the ship stops as soon as the
        // finger stops; while the menu is open, the last delta is kept but not applied to
        // movement.
        if(!isSkillsActivated){
            touchDeltaPosition = Vector2.zero;
        }

        for (int i = 0; i < Input.touches.Length; i++){
            if (Input.touches[i].phase == TouchPhase.Began){

                Ray skillRay = Camera.main.ScreenPointToRay(Input.touches[i].position);
                RaycastHit hit;

                // The layer mask 256 limits hits to a single layer (bit 8), so only colliders on
                // that layer, such as the ability buttons, can respond to a touch.
                if (Physics.Raycast(skillRay, out hit, 1000f, 256)){
                    if (hit.collider.CompareTag("BarrelRollButton")) {
                        LeftBarrelRoll();
                    }

                    if (hit.collider.CompareTag("TimeSlowButton")) {
                        TimeSlow();
                    }

                    if (hit.collider.CompareTag("FireBallButton")) {
                        ForwardDash();
                    }
                }
            }

            if (Input.touches[i].phase == TouchPhase.Ended){
                // A double tap toggles the menu, and even closing it needs at least 25 energy;
                // ActivateAbilities also refuses while any ability is running.
                if (Input.touches[i].tapCount == 2 && energyAmount >= timeSlowEnergy){
                    if (!isSkillsActivated && !isTransitioningIn){
                        ActivateAbilities();
                    } else {
                        CancelAbilities();
                    }
                }
            }
            
            if (Input.touches[i].phase == TouchPhase.Moved){
                // Only the first moving touch in a frame steers; later fingers are ignored once
                // the delta is non-zero.
                if(touchDeltaPosition == Vector2.zero){
                    touchDeltaPosition = FixTouchDelta(Input.touches[i]) * touchDampen;				
                }
            }
        }
        
        // Touch y maps to world z, so dragging up moves the ship forward.
        if(!isSkillsActivated){
            movementVector.x = touchDeltaPosition.x;
            movementVector.z = touchDeltaPosition.y;
        }
    }

    private void ActivateAbilities(){
        // Opening the menu mid-ability is refused, so the 0.01 time scale cannot override a
        // running roll, dash or time slow.
        if(isTimeSlow || isBarrelRolling || isForwardDashing){
            return;
        }

        AudioManager.Instance.PlayAudioClip(ActivateAbilitiesAudioClip, 1f, 0.6f);

        isSkillsActivated = true;
        Abilities.SetActive(true);
        Abilities.transform.eulerAngles = Vector3.zero;
        UpdateSkillButtons();
        // Near-freeze while choosing; CancelAbilities restores 1, and a chosen ability's coroutine
        // sets its own scale on its first step.
        Time.timeScale = 0.01f;
        cameraEffects.ActivateZoomIn(45f);
        // The ship's horizontal viewport position picks the layout: within 10% of the left edge
        // both buttons go to the right, within 10% of the right edge both go to the left,
        // otherwise one sits on each side.
        Vector3 playerPosition = Camera.main.WorldToViewportPoint(position);
        if (playerPosition.x < 0.1f){
            BarrelRollButton.transform.localPosition = new Vector3(1.3f, 0, -1f);
            TimeSlowButton.transform.localPosition = new Vector3(1.5f, 0, 0.7f);
        }else if (playerPosition.x > 0.9f){
            BarrelRollButton.transform.localPosition = new Vector3(-1.5f, 0, 0.7f);
            TimeSlowButton.transform.localPosition = new Vector3(-1.3f, 0, -1f);
        }else{
            BarrelRollButton.transform.localPosition = new Vector3(-1.5f, 0, 0.7f);
            TimeSlowButton.transform.localPosition = new Vector3(1.5f, 0, 0.7f);
        }
    }

    /// <summary>
    /// Closes the menu without touching Time.timeScale, leaving the calling ability to set the
    /// speed; CancelAbilities is the variant that restores full speed.
    /// </summary>
    private void DeactivateAbilities(){
        isSkillsActivated = false;
        Abilities.SetActive(false);
        cameraEffects.ActivateZoomOut();
    }

    private void CancelAbilities(){
        AudioManager.Instance.PlayAudioClip(DeactivateAbilitiesAudioClip, 1f, 0.6f);

        Time.timeScale = 1f;
        isSkillsActivated = false;
        Abilities.SetActive(false);
        cameraEffects.ActivateZoomOut();
    }

    /// <summary>
    /// Keyboard and mouse counterpart of UpdateTouchControls: Space toggles the menu under the same
    /// energy rule, the arrows pick abilities while it is open, and a mouse click raycasts the
    /// buttons. Unlike the touch path, it zeroes movementVector first and reads the axes every
    /// frame.
    /// </summary>
    void UpdateKeyboardControls(){
        movementVector = Vector3.zero;

        if (Input.GetKeyDown(KeyCode.Space) && energyAmount >= timeSlowEnergy){
            if (!isSkillsActivated && !isTransitioningIn){
                ActivateAbilities();
            } else {
                CancelAbilities();
            }
        }

        if(isSkillsActivated){
            if(Input.GetKeyDown(KeyCode.LeftArrow)){
                LeftBarrelRoll();
            }

            if(Input.GetKeyDown(KeyCode.UpArrow)){
                ForwardDash();
            }

            if(Input.GetKeyDown(KeyCode.RightArrow)){
                TimeSlow();
            }
        }

        if (Input.GetMouseButtonDown(0)){
            Ray skillRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(skillRay, out hit, 1000f, 256)){
                if (hit.collider.CompareTag("BarrelRollButton")) {
                    LeftBarrelRoll();
                }

                if (hit.collider.CompareTag("TimeSlowButton")) {
                    TimeSlow();
                }

                if (hit.collider.CompareTag("FireBallButton")) {
                    ForwardDash();
                }
            }
        }

        // During time slow the raw axes are used, skipping Unity's input smoothing.
        if (isTimeSlow){
            movementVector.x = Input.GetAxisRaw("Horizontal");
            movementVector.z = Input.GetAxisRaw("Vertical");
        }else{
            movementVector.x = Input.GetAxis("Horizontal");
            movementVector.z = Input.GetAxis("Vertical");
        }
    }

    // Update is called once per frame
    void Update()
    {
        UpdateTouchControls();
        
        // Caps speed at 2.5: a 30 px drag gives 3.6 after touchDampen and is scaled back to 2.5 in
        // the same direction.
        if(movementVector.magnitude > 2.5f){
            movementVector = Vector3.Normalize(movementVector) * 2.5f;
        }

        // Under time slow the impulse is multiplied by deltaTime × 65 instead of being added
        // whole; for a 0.0017 s scaled frame, 3.5 becomes about 0.39.
        if(isTimeSlow){
            movementVector.z += forwardDash * Time.deltaTime * 65f;
        }else{
            movementVector.z += forwardDash;
        }

        // Bank follows sideways movement plus any roll in progress, so moving right at 1 gives -45
        // degrees and a roll adds up to 720 on top; pitch is 20 degrees per unit forward, clamped
        // to ±20, which matters when forwardDash pushes z past 1.
        rotationVector.z = movementVector.x * -maxXRotation + barrelRollRotation;
        rotationVector.x = movementVector.z * maxZRotation;
        rotationVector.x = Mathf.Clamp(rotationVector.x, -maxZRotation, maxZRotation);

        // Time slow moves the ship on unscaled time, so it keeps normal speed while the rest of
        // the scene slows.
        if(isTimeSlow){
            position += movementVector * MovementSpeed * Time.unscaledDeltaTime;
        }else{
            position += movementVector * MovementSpeed * Time.deltaTime;
        }
        transform.rotation = Quaternion.Euler(rotationVector);
        
        // The view clamp is done in viewport space (2%–98% across, 3%–90% up); the depth carried
        // by the round trip keeps the point in place, then world x is limited to ±15 and y is
        // pinned to 0.
        Vector3 playerViewPoint = Camera.main.WorldToViewportPoint(position);
        playerViewPoint.x = Mathf.Clamp(playerViewPoint.x, 0.02f, 0.98f);
        playerViewPoint.y = Mathf.Clamp(playerViewPoint.y, 0.03f, 0.9f);
        position = Camera.main.ViewportToWorldPoint(playerViewPoint);
        position.x = Mathf.Clamp(position.x, -15f, 15f);
        position.y = 0f;
        transform.position = position;

        // Held at zero world rotation every frame while the ship banks and pitches.
        Muzzles.transform.rotation = Quaternion.Euler(0f, 0f, 0f);

        
        // The fire timer uses the same clock as movement, so fire rate stays in real time during
        // time slow.
        if(isTimeSlow){
            shotTimer += Time.unscaledDeltaTime;
        }else{
            shotTimer += Time.deltaTime;
        }

        if (shotTimer >= ShotRate){
            AudioManager.Instance.PlayAudioClip(ShootAudioClip, 1f, 0.075f);
            Instantiate(this.Bullet, LeftMuzzle.transform.position, LeftMuzzle.transform.rotation);
            Instantiate(this.Bullet, RightMuzzle.transform.position, RightMuzzle.transform.rotation);
            // Subtracting keeps any overshoot for the next shot instead of discarding it; at most
            // one pair fires per frame.
            shotTimer -= ShotRate;
        }
    }

    /// <summary>
    /// Runs after Update has rotated the ship, keeping the menu at zero world rotation.
    /// </summary>
    void LateUpdate(){
        Abilities.transform.eulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Opening glide: forwardDash starts at 2 and loses 2.5 × deltaTime of its value each frame,
    /// reaching 0.2 after about ln(10)/2.5 ≈ 0.92 s, and is then zeroed.
    /// </summary>
    IEnumerator TransitionIn(){
        forwardDash = 2f;
        isTransitioningIn = true;
        while(forwardDash > 0.2f){
            forwardDash += (0f - forwardDash) * Time.deltaTime * 2.5f;
            yield return null;
        }
        forwardDash = 0f;
        isTransitioningIn = false;
    }

    /// <summary>
    /// Each pickup adds 3 energy and is destroyed; the total is capped at 100.
    /// </summary>
    void OnTriggerEnter(Collider other){
        if(other.tag == "Energy"){ 
            energyBarShake.Shake(0.1f, 0.04f);
            energyAmount += 3f;
            UpdateSkillButtons();
            Destroy(other.gameObject);


            if(energyAmount > maxEnergy){
                energyAmount = maxEnergy;
            }
            AudioManager.Instance.PlayAudioClip(EnergyAudioClip, 1f, 0.4f);
        }
    }

    /// <summary>
    /// Buttons are tinted at 0.75 alpha when affordable and 0.25 when not; all three costs are 25,
    /// so they currently switch together.
    /// </summary>
    void UpdateSkillButtons(){
        if(energyAmount >= timeSlowEnergy){
            TimeSlowButton.GetComponent<Renderer>().material.color = enabledButtonColor;
        }else{
            TimeSlowButton.GetComponent<Renderer>().material.color = disabledButtonColor;
        }

        if(energyAmount >= forwardDashEnergy){
            FireBallButton.GetComponent<Renderer>().material.color = enabledButtonColor;
        }else{
            FireBallButton.GetComponent<Renderer>().material.color = disabledButtonColor;
        }
        
        if(energyAmount >= barrelRollEnergy){
            BarrelRollButton.GetComponent<Renderer>().material.color = enabledButtonColor;
        }else{
            BarrelRollButton.GetComponent<Renderer>().material.color = disabledButtonColor;
        }
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so under time slow these 0.15 s windows last longer in real
    /// seconds.
    /// </summary>
    IEnumerator InvincibilityFireBallFrame(){
        isFireBallInvincible = true;
        yield return new WaitForSeconds(0.15f);
        isFireBallInvincible = false;
    }

    IEnumerator InvincibilityBarrelRollFrame(){
        isBarrelRollInvincible = true;
        yield return new WaitForSeconds(0.15f);
        isBarrelRollInvincible = false;
    }

    #region Barrel Roll Methods
    /// <summary>
    /// Runs only when no roll is active and energy is at least 25: it closes the menu, pays the
    /// cost, then starts the routine, which replaces the menu's 0.01 time scale on its first step
    /// unless time slow is active.
    /// </summary>
    public void LeftBarrelRoll(){
        if(!isBarrelRolling && energyAmount >= barrelRollEnergy){
            AudioManager.Instance.PlayAudioClip(BarrelRollAudioClip, 1f, 0.6f);
            DeactivateAbilities();
            energyAmount -= barrelRollEnergy;
            StartCoroutine(LeftBarrelRollRoutine());
            UpdateSkillButtons();
        }
    }

    IEnumerator LeftBarrelRollRoutine(){
        isBarrelRolling = true;
        WingTrail.SetActive(true);
        cameraEffects.ActivateZoomIn(zoomFOW);
        // Time scale follows a sine over the spin: 1 at 0 degrees, 0.3 at 360 degrees (sin of
        // π/2), and back to 1 at 720 degrees.
        while (barrelRollRotation < barrelRollAngle){
            barrelRollRotation += Time.deltaTime * barrelRollSpeed;

            if(!isTimeSlow){
                Time.timeScale = 1f - Mathf.Sin((barrelRollRotation / barrelRollAngle) * Mathf.PI) * barrelRollTimeSlowLimit;
            }
            yield return null;
        }

        // Full speed is restored only if time slow is not running, because TimeSlowRoutine sets
        // and restores the scale then.
        if(!isTimeSlow){
            Time.timeScale = 1f;
        }
        // Zeroing the roll lets Update's bank return to movement alone.
        barrelRollRotation = 0f;
        WingTrail.SetActive(false);
        isBarrelRolling = false; 
        cameraEffects.ActivateZoomOut();
        StartCoroutine(InvincibilityBarrelRollFrame());
    }

    /// <summary>
    /// Mirror of LeftBarrelRoll spinning the other way; barrelRollRotation runs from 0 to -720 and
    /// is negated in the sine, so time still dips to 0.3 halfway.
    /// </summary>
    public void RightBarrelRoll(){
        if(!isBarrelRolling && energyAmount >= barrelRollEnergy){
            AudioManager.Instance.PlayAudioClip(BarrelRollAudioClip, 1f, 0.6f);
            DeactivateAbilities();
            energyAmount -= barrelRollEnergy;
            StartCoroutine(RightBarrelRollRoutine());
            UpdateSkillButtons();
        }
    }

    IEnumerator RightBarrelRollRoutine(){
        isBarrelRolling = true;
        WingTrail.SetActive(true);
        cameraEffects.ActivateZoomIn(zoomFOW);
        while (barrelRollRotation > -barrelRollAngle){
            barrelRollRotation -= Time.deltaTime * barrelRollSpeed;
            if(!isTimeSlow){
                Time.timeScale = 1f - Mathf.Sin((-barrelRollRotation / barrelRollAngle) * Mathf.PI) * barrelRollTimeSlowLimit;
            }
            yield return null;
        }
        if(!isTimeSlow){
            Time.timeScale = 1f;
        }
        barrelRollRotation = 0f;
        WingTrail.SetActive(false);
        isBarrelRolling = false;   
        cameraEffects.ActivateZoomOut();
        StartCoroutine(InvincibilityBarrelRollFrame());
    }
    #endregion

    #region Forward Dash methods
    /// <summary>
    /// Same gate and order as the rolls, but checked against isForwardDashing, so a dash can start
    /// while a roll is still spinning.
    /// </summary>
    public void ForwardDash(){
        if(!isForwardDashing && energyAmount >= forwardDashEnergy){
            AudioManager.Instance.PlayAudioClip(FlameDashAudioClip, 1f, 0.6f);
            DeactivateAbilities();
            energyAmount -= forwardDashEnergy;
            StartCoroutine(ForwardDashRoutine());
            UpdateSkillButtons();
        }
    }

    /// <summary>
    /// Two phases share forwardDashTimer: a forward push while the flame grows, then an equal
    /// backward push while it shrinks, with the time scale easing down to 0.3 and back up.
    /// </summary>
    IEnumerator ForwardDashRoutine(){
        isForwardDashing = true;
        forwardDash = forwardDashMomentum;
        Flame.SetActive(true);
        Flame.transform.localScale = Vector3.zero;
        cameraEffects.ActivateZoomIn(zoomFOW);
        while (forwardDashTimer < forwardDashDuration){
            if(!isTimeSlow){
                // First phase covers the sine's first quarter: t = 0 gives scale 1, t = 0.15 gives
                // about 0.5, and t = 0.3 gives 0.3.
                Time.timeScale = 1f - Mathf.Sin((forwardDashTimer / forwardDashDuration / 2f) * Mathf.PI) * barrelRollTimeSlowLimit;
            }
            forwardDashTimer += Time.deltaTime;
            Flame.transform.localScale = Vector3.Slerp(Flame.transform.localScale, Vector3.one, Time.deltaTime * 10f);
            yield return null;
        }
        // The negative momentum pulls the ship back about as far as the first phase pushed it
        // forward.
        forwardDash = -forwardDashMomentum;
        forwardDashTimer = 0f;
        Flame.transform.localScale = Vector3.one;
        while (forwardDashTimer < forwardDashDuration){
            if(!isTimeSlow){
                // The +0.5 continues the sine from its peak: t = 0 gives 0.3, and t = 0.3 gives 1.
                Time.timeScale = 1f - Mathf.Sin(((forwardDashTimer / forwardDashDuration / 2f) + 0.5f) * Mathf.PI) * barrelRollTimeSlowLimit;
            }
            forwardDashTimer += Time.deltaTime;
            Flame.transform.localScale = Vector3.Slerp(Flame.transform.localScale, Vector3.zero, Time.deltaTime * 2.5f);
            yield return null;
        }
        if(!isTimeSlow){
            Time.timeScale = 1f;
        }
        forwardDash = 0f;
        forwardDashTimer = 0f;
        isForwardDashing = false;
        Flame.SetActive(false);
        cameraEffects.ActivateZoomOut();
        StartCoroutine(InvincibilityFireBallFrame());
    }

    /// <summary>
    /// Like the other abilities it closes the menu and pays 25; the routine then sets the time
    /// scale to 0.1, replacing the menu's 0.01.
    /// </summary>
    public void TimeSlow(){
        if(!isTimeSlow && energyAmount >= timeSlowEnergy){
            AudioManager.Instance.PlayAudioClip(TimeSlowAudioClip, 0.7f, 0.9f);
            DeactivateAbilities();
            energyAmount -= timeSlowEnergy;
            StartCoroutine(TimeSlowRoutine());
            UpdateSkillButtons();
        }
    }

    IEnumerator TimeSlowRoutine(){
        isTimeSlow = true;

        cameraEffects.Blur(0.3f, true);
        Time.timeScale = 0.1f;
        // 0.02 × 0.1 = 0.002, so physics keeps the same number of steps per real second at one
        // tenth speed.
        Time.fixedDeltaTime = 0.002f; 
        int frameCount = 0;
        while (timeSlowTimer < timeSlowDuration){
            // Leaves an afterimage clone at every 8th frame.
            if(frameCount % 8 == 0){
                Instantiate(this.PlayerBlur, transform.position, transform.rotation);
            }
            frameCount++;
            // Unscaled time makes the 3.3 s limit real seconds despite the 0.1 scale.
            timeSlowTimer += Time.unscaledDeltaTime;
            yield return null;
        }
        // Resets the timer for the next use and restores the normal time scale and physics step.
        timeSlowTimer = 0f;
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f; 
        cameraEffects.Blur(0f, false);
        isTimeSlow = false;
    }
    #endregion

    #region Touch Controls
    /// <summary>
    /// Movement from the first moving touch this frame, already scaled by touchDampen; it becomes
    /// movementVector's x and z.
    /// </summary>
    Vector2 touchDeltaPosition;

    /// <summary>
    /// A touch's deltaPosition covers touch.deltaTime, which can differ from this frame's length;
    /// scaling by their ratio gives the movement for one frame (a 0.033 s touch delta in a 0.016 s
    /// frame gives about 0.5). A zero touch.deltaTime yields NaN or infinity, which falls back to
    /// 1.
    /// </summary>
    public static Vector2 FixTouchDelta(Touch touch){
        float scale = Time.unscaledDeltaTime / touch.deltaTime;
        if(float.IsNaN(scale) || float.IsInfinity(scale)) {
            scale = 1;
        }
        return touch.deltaPosition * scale;
	}
    #endregion
}
