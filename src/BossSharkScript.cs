/*
 * Boss variant of the shark. OnBossSpawn marks a boss as active in Constants, runs the shared
 * spawn and hands movement to the BossAiScript. On death it stops that AI before the base
 * sequence, then adds the kill bonus, counts the boss kill and checks the boss achievements.
 */
using UnityEngine;
using System.Collections;

public class BossSharkScript : BaseSharkScript
{
    public BossAiScript aiScript;

    public override void playDeathAnimation()
    {
        // The AI movement is stopped first; the base death sequence only stops its own movement
        // field.
        aiScript.movementScript.stopMovement();
        base.playDeathAnimation();
        Constants.killBonus = Constants.killBonus + Methods.getRandomNumber(17, 20);
        // INC KILL COUNTER
        Constants.killcount_shark1++;
        PreferenceManager.IncBossKills();

        bossAchievements();

    }
    private IEnumerator showParticles()
    {
        yield return new WaitForSeconds(0.0f);
        Methods.playSound(deathSound);

        if (particles != null)
            particles.gameObject.SetActive(true);
    }

    public override void OnStartingFire()
    {
        base.OnGunFired();
    }

    public void OnBossSpawn(float pHealth, bool killShot, GameObject wayPointParent)
    {
        // Set before onSpawn so that recycleSelf in the base class later counts this boss against
        // TOTAL_BOSSES.
        Constants.isBossShark = true;
        onSpawn(pHealth, killShot);
        aiScript.startMovement(wayPointParent);
       


    }

    void bossAchievements()
    {
        //No. Of Bosses - This chart is for confirmed boss kills. 
        int killCount = PreferenceManager.GetBossKills();
        // Only exact counts unlock: the second boss kill matches case 2, while the third matches
        // nothing.
        switch (killCount)
        {

            case 1:

                PlayServicesManager.UnlockAchievement(GPGSIds.achievement_first_boss);
                break;
            case 2:
                PlayServicesManager.UnlockAchievement(GPGSIds.achievement_2_boss);
                break;
            case 5:
                PlayServicesManager.UnlockAchievement(GPGSIds.achievement_5_boss);
                break;
            case 10:
                PlayServicesManager.UnlockAchievement(GPGSIds.achievement_10_boss);
                break;
            case 20:
                PlayServicesManager.UnlockAchievement(GPGSIds.achievement_20_boss);
                break;
        }

    }


}
