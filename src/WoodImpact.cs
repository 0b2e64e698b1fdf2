/*
 * Fires four wave projectiles at right angles around the object 0.1 seconds after it starts. It
 * then destroys itself, along with the projectiles parented to it, after twice the projectile
 * lifetime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WoodImpact : SoundWaveSpawner
{
    [SerializeField]
    private float interval;
    [SerializeField]
    private float rotationPerInterval;

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(0.1f);
        OnImpact();
    }

    public override void OnImpact()
    {
        StartCoroutine(ImpactRoutine());
    }

    private IEnumerator ImpactRoutine()
    {
        FireRound(0);
        yield return new WaitForSeconds(2 * projLifeTime);
        Destroy(gameObject);
    }

    private void FireRound(float _rotation)
    {
        InitProjectile(_rotation).Fire(projSpdMultipler, projScaleMultiplier, projLifeTime);
        // With a _rotation of 0 the shots head at 0, 90, 180 and 270 degrees. Any other value
        // turns all four together.
        InitProjectile(90 + _rotation).Fire(projSpdMultipler, projScaleMultiplier, projLifeTime);
        InitProjectile(180 + _rotation).Fire(projSpdMultipler, projScaleMultiplier, projLifeTime);
        InitProjectile(270 + _rotation).Fire(projSpdMultipler, projScaleMultiplier, projLifeTime);
    }
}
