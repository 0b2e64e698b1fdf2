/*
 * Base for impact effects that spawn wave projectiles as children. Each projectile is turned by a
 * given angle, sized to baseScale and tagged with this spawner's source value, and subclasses
 * override OnImpact to fire them.
 */
using UnityEngine;

public class SoundWaveSpawner : MonoBehaviour {

    [SerializeField]
    private GameObject projectileTemplate;
    [SerializeField]
    protected float projSpdMultipler;
    [SerializeField]
    protected float projScaleMultiplier;
    [SerializeField]
    protected float projLifeTime;

    [Header("SETTINGS")]
    [SerializeField]
    protected Vector3 baseScale = new Vector3(0, 0, 1);

    public int source { get; set; }
    
    protected WaveProjectile InitProjectile(float _rotation = 0)
    {
        GameObject go = Instantiate(projectileTemplate, transform);
        go.transform.Rotate(new Vector3(0, 0, _rotation));
        // With the default base scale, projectiles start with zero X and Y size.
        go.transform.localScale = baseScale;
        WaveProjectile projectile = go.GetComponent<WaveProjectile>();
        projectile.source = source;
        return projectile;
    }

    public virtual void OnImpact() { }
}
