/*
 * Fires three wave projectiles 120 degrees apart, then after interval seconds fires a second set
 * turned 180 degrees. It destroys itself after twice the projectile lifetime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GlassImpact : SoundWaveSpawner
{
    [SerializeField]
    private float interval;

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
        yield return new WaitForSeconds(interval);
        // Offsetting by 180 puts this round at 180, 300 and 60 degrees, between the first round's
        // 0, 120 and 240.
        FireRound(180);
        yield return new WaitForSeconds(2 * projLifeTime);
        Destroy(gameObject);
    }

    private void FireRound(float _rotation)
    {
        InitProjectile(_rotation).Fire(projSpdMultipler, projScaleMultiplier, projLifeTime);
        InitProjectile(120 + _rotation).Fire(projSpdMultipler, projScaleMultiplier, projLifeTime);
        InitProjectile(240 + _rotation).Fire(projSpdMultipler, projScaleMultiplier, projLifeTime);
    }
}
