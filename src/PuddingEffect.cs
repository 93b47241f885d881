/*
 * Fires an Animator trigger each time the pudding-consumed event is raised, and exposes start and
 * stop calls for its particle system.
 */
using UnityEngine;

public class PuddingEffect : MonoBehaviour
{
    [SerializeField]
    private GameEvent PuddingConsumedEvent;

    [SerializeField]
    private ParticleSystem myParticleSystem;

    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        // Paired with UnRegister in OnDestroy, so the registration ends with this object.
        PuddingConsumedEvent.Register(Animate);
    }

    private void Animate()
    {
        animator.SetTrigger("Animate");
    }

    public void PlayParticleSystem()
    {
        myParticleSystem.Play();
    }

    public void StopParticleSystem()
    {
        myParticleSystem.Stop();
    }

    private void OnDestroy()
    {
        PuddingConsumedEvent.UnRegister(Animate);
    }
}
