/*
 * Advances the particle system by unscaled time each frame, so it keeps animating while the time
 * scale is zero.
 */
using UnityEngine;

[System.Serializable]
public class ParticlePlay : MonoBehaviour
{
    private ParticleSystem _ps;

    public void Awake() => _ps = GetComponent<ParticleSystem>();

    public void OnEnable() => _ps.Simulate(Time.unscaledDeltaTime, false, true);

    public void Update()
    {
        _ps.Simulate(Time.unscaledDeltaTime, false, false);
        _ps.Play();
    }
}
