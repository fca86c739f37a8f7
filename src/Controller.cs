/*
 * Runs the diver as an integer state machine inside FixedUpdate and moves it with a
 * CharacterController. State 0 waits for a touch, state 2 waits while the ApplyDive coroutine
 * runs, and states 3 and 4 are the airborne dive and tuck, with the touch choosing between them.
 * Touching the ground in any state other than 0 or 1 calls init, which reads the current level and
 * objective and puts the player back at its start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Controller : MonoBehaviour
{
    /// <summary>
    /// Other classes write this as well; DiveDetection.Reset sets it to 5, which gives no movement
    /// here until the next init.
    /// </summary>
    [HideInInspector]
    public int CurrentPlayerState;

    private CharacterController controller;
    private float verticalVelocity;
    /// <summary>
    /// The Z captured in init, which is written back after every Move so the player stays in one
    /// plane.
    /// </summary>
    private float fixedZ;

    public float gravity;
    public float jumpForce;
    public GameObject geometry;
    public Animator animController;

    public GameObject HeadBone;

    private float forwardVelocity;
    public GameObject HeaderSprite;

    #region Singleton
    private static Controller instance;
    public static Controller Instance
    {
        get { return instance; }
    }
    #endregion
    
    void Start()
    {
        instance = this;
        controller = GetComponent<CharacterController>();
        init();
    }

    /// <summary>
    /// Called from Start, from FixedUpdate on landing, and from DiveDetection; it needs the
    /// ObjectivesManager and InAppData instances to exist already.
    /// </summary>
    public void init()
    {
        CurrentPlayerState = 0;
        // Rebind resets the Animator so a new attempt does not begin in the last diving or tucking
        // pose.
        animController.Rebind();
        transform.position = ObjectivesManager.Instance.GetPlayerPosition(InAppData.Instance.getCurrentLevel(), InAppData.Instance.getCurrentObjective());
        fixedZ = transform.position.z;
        forwardVelocity = 0f;
        geometry.transform.eulerAngles = new Vector3(0, 0, 0);

        HeaderSprite.SetActive(true);
        transform.gameObject.SetActive(true);
    }

    private void FixedUpdate()
    {
        if (controller.isGrounded)
        {
            // On the ground the speed is reset to a single step of gravity rather than summed, so
            // it never builds up across frames spent standing.
            verticalVelocity = -gravity * Time.deltaTime;
            if(CurrentPlayerState != 0 && CurrentPlayerState != 1)
            {
                init();
            }
        }
        else
        {
            verticalVelocity -= gravity * Time.deltaTime;
        }

        Vector3 newPos = Vector3.zero;

        if (CurrentPlayerState == 0 && TouchInput.Instance.isTouched == true)
        {
            TouchInput.Instance.TouchUp();
            // The push comes from where the head bone points: right.x of -0.5 gives 1.5, -1 gives
            // 3 clamped to 2.5, and any positive x gives 0.
            StartCoroutine("ApplyDive", Mathf.Clamp(-HeadBone.transform.right.x*3, 0f, 2.5f));
            // Moving to state 2 at once stops a held touch from starting a second coroutine on the
            // next step.
            CurrentPlayerState = 2;
            HeaderSprite.SetActive(false);
        }

        else if(CurrentPlayerState == 2)
        {
            DoAnim("diving");
        }

        else if (CurrentPlayerState == 3)
        {
            if(TouchInput.Instance.isTouched == true)
            {
                DoAnim("tucking");
                CurrentPlayerState = 4;
            }
            else
            {
                DoAnim("diving");
                CurrentPlayerState = 3;
                // Diving turns the body at 50 degrees per second, while tucking turns it at 360.
                geometry.transform.Rotate(-Vector3.forward * Time.deltaTime * 50f);
            }
        }

        else if (CurrentPlayerState == 4)
        {
            if(TouchInput.Instance.isTouched)
            {
                DoAnim("tucking");
                CurrentPlayerState = 4;
                geometry.transform.Rotate(-Vector3.forward * Time.deltaTime * 360f);
            }
            else
            {
                DoAnim("diving");
                CurrentPlayerState = 3;
            }
        }

        // States 2 and 5, and any other value, leave newPos at zero, so the player holds still
        // until ApplyDive or init changes the state.
        if (CurrentPlayerState == 0 || CurrentPlayerState == 1 || CurrentPlayerState == 3 || CurrentPlayerState == 4)
        {
            newPos = new Vector3(forwardVelocity, verticalVelocity, 0f);
        }

        controller.Move(newPos * Time.deltaTime);
        // The Move result is overwritten on Z, so any sideways drift from collisions is thrown
        // away.
        transform.position = new Vector3(transform.position.x, transform.position.y, fixedZ);
    }

    IEnumerator ApplyDive(float forwardPush)
    {

        // While the coroutine waits here the player is in state 2 and holds still; after this it
        // launches upward with jumpForce and enters state 3.
        yield return new WaitForSeconds(0.5f);
        verticalVelocity = jumpForce;
        forwardVelocity = forwardPush;
        CurrentPlayerState = 3;
        StopCoroutine("ApplyDive");
    }

    void DoAnim(string anim)
    {
        // Any unknown name falls through to the default, which clears both bools.
        switch(anim)
        {
            case "diving":
                animController.SetBool("Diving", true);
                animController.SetBool("Tucking", false);
                break;

            case "tucking":
                animController.SetBool("Tucking", true);
                animController.SetBool("Diving", false);
                break;

            default:
                animController.SetBool("Diving", false);
                animController.SetBool("Tucking", false);
                break;



        }
    }


}
