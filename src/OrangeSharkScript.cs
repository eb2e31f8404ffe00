/*
 * Death for this shark runs the base sequence, adds a random kill bonus, increments the kill
 * counter, sinks it to y 0 over three seconds, and replays its death sound one frame later.
 */
using UnityEngine;
using System.Collections;

public class OrangeSharkScript : BaseSharkScript
{
    public override void playDeathAnimation()
    {
        base.playDeathAnimation();
        Constants.killBonus = Constants.killBonus + Methods.getRandomNumber(17, 20);
        // INC KILL COUNTER
        Constants.killcount_shark1++;
        LeanTween.moveY(gameObject, 0.0f, 3.0f);
        StartCoroutine("showParticles");
    }

    private IEnumerator showParticles()
    {
        yield return new WaitForSeconds(0.0f);
        Methods.playSound(deathSound);
    }

    public override void OnStartingFire()
    {
        base.OnGunFired();
    }

    public void OnOrangeSharkSpawn(float pHealth, bool killShot)
    {
        onSpawn(pHealth, killShot);
    }
}
