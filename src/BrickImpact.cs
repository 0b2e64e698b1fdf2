/*
 * Spawns a burst of five wave projectiles spread evenly around the object 0.1 seconds after it
 * starts, then destroys itself once they have had time to finish. In tutorial mode it repeats the
 * burst until the object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BrickImpact : SoundWaveSpawner
{
    [SerializeField]
    private float interval;
    [SerializeField]
    private bool isTutorial;

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(0.1f);
        OnImpact();
    }

    public override void OnImpact()
    {
        if (isTutorial)
        {
            StartCoroutine(TutorialRoutine());
        }
        else
        {
            StartCoroutine(ImpactRoutine());
        }
    }

    private IEnumerator ImpactRoutine()
    {
        FireRound();
        // Waiting twice the lifetime keeps this object, and the projectiles parented under it,
        // alive until they are done.
        yield return new WaitForSeconds(2 * projLifeTime);
        Destroy(gameObject);
    }

    private IEnumerator TutorialRoutine()
    {
        while (true)
        {
            FireRound();
            yield return new WaitForSeconds(2 * projLifeTime);
        }
    }

    private void FireRound()
    {
        // Angles step by 72 degrees, so 360 is the same heading as 0 and the five shots cover the
        // full circle.
        InitProjectile(72).Fire(projSpdMultipler, projScaleMultiplier, projLifeTime);
        InitProjectile(144).Fire(projSpdMultipler, projScaleMultiplier, projLifeTime);
        InitProjectile(216).Fire(projSpdMultipler, projScaleMultiplier, projLifeTime);
        InitProjectile(288).Fire(projSpdMultipler, projScaleMultiplier, projLifeTime);
        InitProjectile(360).Fire(projSpdMultipler, projScaleMultiplier, projLifeTime);
    }
}
