using System.Collections;
using UnityEngine;

public class WaveProjectile : MonoBehaviour
{
    public int source { get; set; }

    public void Fire(float _spdMultiplier, float _scaleMultiplier, float _lifeTime)
    {
        StartCoroutine(FireRoutine(_spdMultiplier, _scaleMultiplier, _lifeTime));
    }

    /// <summary>
    /// Moves along the facing the spawner gave it and grows, then ends itself after its lifetime.
    /// </summary>
    private IEnumerator FireRoutine(float _spdMultiplier, float _scaleMultiplier, float _lifeTime)
    {
        float elapsed = 0;
        while (elapsed < _lifeTime)
        {
            yield return null;
            elapsed += Time.deltaTime;
            transform.position += transform.right * (_spdMultiplier * Time.deltaTime);
            transform.localScale += new Vector3(_scaleMultiplier, _scaleMultiplier, 0) * Time.deltaTime;
        }
        Destroy(gameObject);
    }
}
