/*
 * Runs when the player enters the trigger, which is the water entry. It spawns a splash, asks
 * StuntManager for the final dive angle, and scores it against the objective's header angle and
 * flip count. Half a second later Reset either moves to the next objective, ends the level, or
 * restarts the same objective.
 */
using UnityEngine;

public class DiveDetection : MonoBehaviour {

    public GameObject SplashEffect;

    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag ("Player"))
        {
            // Reset is delayed 0.5 s so the splash and feedback can show first.
            Invoke("Reset", 0.5f);

            Vector3 newPos = other.gameObject.transform.position;
            // The splash is placed at the player's X and Z but always at a height of 0.011.
            newPos = new Vector3(newPos.x, 0.011f, newPos.z);
            Instantiate(SplashEffect, newPos, Quaternion.identity);

            // This must run before any getDiveAngle call below, since every check reads its
            // result.
            StuntManager.Instance.CalculateDiveAngle();

            AudioManager.Instance.PlayWaterSplash();

            // With a header of 180 and enough flips, an angle from 170 to 190 earns a star and
            // feedback 1. An angle from 160 to 200 falls to the next branch and gets feedback 2.
            // Too few flips always fails.
            if (StuntManager.Instance.getDiveAngle() >= ObjectivesManager.Instance.GetHeader(InAppData.Instance.getCurrentLevel(), InAppData.Instance.getCurrentObjective()) - 10 && StuntManager.Instance.getDiveAngle() <= ObjectivesManager.Instance.GetHeader(InAppData.Instance.getCurrentLevel(), InAppData.Instance.getCurrentObjective()) + 10 && StuntManager.Instance.getFlipCount() >= ObjectivesManager.Instance.GetFlips(InAppData.Instance.getCurrentLevel(), InAppData.Instance.getCurrentObjective()))
            {
                ThreeStarManager.Instance.AddStar();
                AudioManager.Instance.PlayObjectiveCompletion();
                GameplayManager.Instance.ShowTextualFeedback(1);
            }
            
            else if (StuntManager.Instance.getDiveAngle() >= ObjectivesManager.Instance.GetHeader(InAppData.Instance.getCurrentLevel(), InAppData.Instance.getCurrentObjective()) - 20 && StuntManager.Instance.getDiveAngle() <= ObjectivesManager.Instance.GetHeader(InAppData.Instance.getCurrentLevel(), InAppData.Instance.getCurrentObjective()) + 20 && StuntManager.Instance.getFlipCount() >= ObjectivesManager.Instance.GetFlips(InAppData.Instance.getCurrentLevel(), InAppData.Instance.getCurrentObjective()))
            {

                AudioManager.Instance.PlayObjectiveCompletion();
                GameplayManager.Instance.ShowTextualFeedback(2);
            }
            
            else
            {
                // Any miss shakes the camera for half a second and plays the failure sound.
                CameraShake.Instance.shakeDuration = 0.5f;
                AudioManager.Instance.PlayObjectiveFailure();
                GameplayManager.Instance.ObjectiveFailedFeedback();
                // Feedback 3 is shown only when the angle lies outside both 150 to 200 and 260 to
                // 330; 210 shows it, while 170 or 300 do not.
                if (StuntManager.Instance.getDiveAngle() < 150 || StuntManager.Instance.getDiveAngle() > 200)
                {
                    if (StuntManager.Instance.getDiveAngle() < 260 || StuntManager.Instance.getDiveAngle() > 330)
                    {
                        GameplayManager.Instance.ShowTextualFeedback(3);
                    }
                   
                }
            }
        }
    }

    void Reset()
    {
        // State 5 stops Controller movement until the init calls below run.
        Controller.Instance.CurrentPlayerState = 5;
        // Objectives are counted from 1. Any value above 3 matches neither branch, so only the
        // state change happens.
        if (InAppData.Instance.getCurrentObjective() < 3)
        {

            // A pass advances the objective and resets GameplayManager. Either way the stunt data
            // and the player are reset so the next attempt can start.
            if (validateObjectives())
            {
                InAppData.Instance.setCurrentObjective(InAppData.Instance.getCurrentObjective() + 1);
                GameplayManager.Instance.init();
            }
            StuntManager.Instance.init();
            Controller.Instance.init();


        }

        else if (InAppData.Instance.getCurrentObjective() == 3)
        {
            if (validateObjectives())
            {
                // The objective goes back to 1 so the next level begins at its first objective.
                InAppData.Instance.setCurrentObjective(1);
                GameplayManager.Instance.LevelCompleted();
            }

            else
            {
                StuntManager.Instance.init();
                Controller.Instance.init();
            }
            

        }



    }

    /// <summary>
    /// Uses the wider ±20 band from the second scoring branch, so feedback 2 still counts as
    /// passing.
    /// </summary>
    bool validateObjectives()
    {
        if (StuntManager.Instance.getDiveAngle() >= ObjectivesManager.Instance.GetHeader(InAppData.Instance.getCurrentLevel(), InAppData.Instance.getCurrentObjective()) - 20 && StuntManager.Instance.getDiveAngle() <= ObjectivesManager.Instance.GetHeader(InAppData.Instance.getCurrentLevel(), InAppData.Instance.getCurrentObjective()) + 20 && StuntManager.Instance.getFlipCount() >= ObjectivesManager.Instance.GetFlips(InAppData.Instance.getCurrentLevel(), InAppData.Instance.getCurrentObjective()))
        {
            return true;
        }

        return false;
    }











}
