/*
 * A shark type whose death runs the base sequence, adds a random kill bonus and a kill count, then
 * plays its death sound and particles a frame later.
 */
using UnityEngine;
using System.Collections;

public class BlackSharkScript : BaseSharkScript
{
    public override void playDeathAnimation()
    {
        base.playDeathAnimation();
        Constants.killBonus = Constants.killBonus + Methods.getRandomNumber(17, 20);
        // INC KILL COUNTER
        Constants.killcount_shark1++;
        StartCoroutine("showParticles");  

    }

    private IEnumerator showParticles()
    {
        // WaitForSeconds(0) still yields, so the sound and particles come one frame after death;
        // the base had already started deathSound.
        yield return new WaitForSeconds(0.0f);
        Methods.playSound(deathSound);

        if(particles!=null)
             particles.gameObject.SetActive(true);
    }

    public override void OnStartingFire()
    {
        base.OnGunFired();
    }

    public void OnBlackSharkSpawn(float pHealth, bool killShot)
    {
        onSpawn(pHealth, killShot);
    }
}
