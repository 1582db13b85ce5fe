using UnityEngine;

/// <summary>
/// An alien's effects: the trail while it is dragged and the burst of a hint.
/// </summary>
public class AlienParticleSystems : MonoBehaviour
{
    public ParticleSystem trail;
    public ParticleSystem hintEffect;

    public void EnableTrail()
    {
        trail.gameObject.SetActive(true);
        trail.Play();
    }

    public void DisableTrail()
    {
        trail.Stop();
        trail.gameObject.SetActive(false);
    }

    public void UseHintEffect()
    {
        hintEffect.gameObject.SetActive(true);
        hintEffect.Play();
    }
}
