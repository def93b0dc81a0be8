/*
 * Slides an object on and off screen with an eased overshoot, using a state machine that Update
 * advances. TriggerTransitionIn places the object offScreen away from its original position. After
 * timeDelay, the object eases toward a moving target, which itself eases from the overshoot point
 * to the original position. TriggerTransitionOut does the same toward the off-screen spot, and the
 * y rotation eases by rotationOffset alongside. Both transitions end in ActivateIdle.
 */
using UnityEngine;

public class Transition : MonoBehaviour
{
    public enum TransitionState {DelayIn, TransitionIn, Idle, DelayOut, TransitionOut}
    TransitionState transitionState;
	float timer;
	public float timeDelay;
	public float slideSpeed = 5.0f;
	public float deadZone = 0.01f;
	/// <summary>
	/// A is the moving intermediate target that the object chases, and B is the final resting
	/// position.
	/// </summary>
	Vector3 positionDestinationA;
	Vector3 positionDestinationB;
	Vector3 currentPosition;
	Vector3 currentRotation;
    Vector3 rotationDestination;
    public float offScreenX;
    public float offScreenY;
    public float overShootX;
	public float overShootY;
    public float rotationOffset;
    Vector3 originalPosition;

    public TransitionState CurrentState { get { return transitionState; } }

    void Awake()
    {
        originalPosition = transform.localPosition;
        currentPosition = originalPosition;
        transitionState = TransitionState.Idle;
        timer = 0.0f;

        // CLEAN UP POTENTIAL CONTRADICTION FROM INSPECTOR VALUES.
        if (offScreenX < 0) overShootX = -overShootX;
        // Both lines keep the overshoot on the side opposite the off-screen offset. With
        // offScreenX -10 and overShootX 2, overShootX becomes -2, so the object enters from 10
        // units left and overshoots to 2 units right of its original x.
        if (offScreenY < 0) overShootY = -overShootY;
    }

    void Update()
    {
        switch (transitionState)
        {
            case TransitionState.DelayIn: UpdateDelayIn(); break;
            case TransitionState.TransitionIn: UpdateTransitionIn(); break;
            case TransitionState.TransitionOut: UpdateTransitionOut();  break;
            case TransitionState.Idle: UpdateIdle();  break;
            case TransitionState.DelayOut: UpdateDelayOut(); break;
        }
    }

    void UpdateDelayIn()
    {
        timer += Time.deltaTime;
        if (timer >= timeDelay)
        {
            transitionState = TransitionState.TransitionIn;
        }
    }

    void UpdateTransitionIn()
    {
        // Each frame the object closes a slideSpeed times deltaTime share of its gap to A, while A
        // closes 0.75 of that share toward B. With slideSpeed 5 at 60 fps, the object covers about
        // 8% of its gap per frame and A about 6%, so the path bends through the overshoot point.
        currentPosition += (positionDestinationA - currentPosition) * slideSpeed * Time.deltaTime;
        positionDestinationA += (positionDestinationB - positionDestinationA) * slideSpeed * Time.deltaTime * 0.75f;
        currentRotation += (rotationDestination - currentRotation) * slideSpeed * Time.deltaTime;
        
        // Completion is measured against the final position B, not against A.
        if (Vector3.Distance(currentPosition, positionDestinationB) < deadZone)
        {
            ActivateIdle();
        }

        transform.localPosition = currentPosition;
        transform.localEulerAngles = currentRotation;
    }

    /// <summary>
    /// Snapping to B and to the target rotation closes the remaining deadZone gap, and outside
    /// callers can use it to end a transition at once.
    /// </summary>
    public void ActivateIdle()
    {
        currentPosition = positionDestinationB;
        currentRotation = rotationDestination;
        transitionState = TransitionState.Idle;
        transform.localPosition = currentPosition;
        transform.localEulerAngles = currentRotation;
    }

    public void TriggerTransitionIn()
    {
        transitionState = TransitionState.DelayIn;

        // Setup in the pre anim state
        currentPosition = originalPosition;
        currentPosition.x += offScreenX;
        currentPosition.y += offScreenY;
        
        // Setup the overshoot ending
        positionDestinationA = originalPosition;
        positionDestinationA.x -= overShootX;
        positionDestinationA.y -= overShootY;
        positionDestinationB = originalPosition;

        currentRotation = transform.localEulerAngles;
        rotationDestination = transform.localEulerAngles;
        // The rotation starts rotationOffset degrees off on y and eases back to the angles the
        // object had.
        currentRotation.y += rotationOffset;

        transform.localPosition = currentPosition;
        transform.localEulerAngles = currentRotation;

        timer = 0.0f;
    }

	void UpdateIdle() { }

	void UpdateDelayOut()
	{
		timer += Time.deltaTime;
		if (timer >= timeDelay)
		{
			timer = 0.0f;
			transitionState = TransitionState.TransitionOut;
		}
	}

    public void TriggerTransitionOut()
    {
        transitionState = TransitionState.DelayOut;

        // The slide-out starts from the current position rather than from originalPosition.
        currentPosition = transform.localPosition;
        positionDestinationB = currentPosition;
        positionDestinationB.x += offScreenX;
        positionDestinationB.y += offScreenY;
        
        positionDestinationA = positionDestinationB;
        // The overshoot is subtracted from the off-screen target, so with the sign flip from
        // Awake, A lies short of B on the way out and moves toward B at 1.25 times the object's
        // rate, which leaves no overshoot.
        positionDestinationA.x -= overShootX;
        positionDestinationA.y -= overShootY;
        
        currentRotation = transform.localEulerAngles;
        rotationDestination = transform.localEulerAngles;
        rotationDestination.y += rotationOffset;

        transform.localPosition = currentPosition;
        transform.localEulerAngles = currentRotation;

		timer = 0.0f;
    }

    /// <summary>
    /// Only changes the state, and the object stays where it is, unlike with ActivateIdle.
    /// </summary>
    public void TriggerIdle()
    {
        transitionState = TransitionState.Idle;
    }

    void UpdateTransitionOut()
    {
        currentPosition += (positionDestinationA - currentPosition) * slideSpeed * Time.deltaTime;
        positionDestinationA += (positionDestinationB - positionDestinationA) * slideSpeed * Time.deltaTime * 1.25f;
        currentRotation += (rotationDestination - currentRotation) * slideSpeed * Time.deltaTime;

        if (Vector3.Distance(currentPosition, positionDestinationB) < deadZone)
        {
            ActivateIdle();
        }

        transform.localPosition = currentPosition;
        transform.localEulerAngles = currentRotation;
    }

    public void SetOriginalPosition(Vector3 newOriginalPosition)
    {
        // This takes effect on the next TriggerTransitionIn and does not move the object now.
        originalPosition = newOriginalPosition;
    }
}
