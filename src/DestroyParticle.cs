using UnityEngine;

public class DestroyParticle : MonoBehaviour
{
    ParticleSystem thisParticleSystem;
    // Use this for initialization
    void Start()
    {
        thisParticleSystem = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        // Removed once the system finishes, or earlier when no camera can see it.
        if (!thisParticleSystem.isPlaying)
        {
            Destroy(this.gameObject);
        }
    }

    void OnBecameInvisible()
    {
        Destroy(this.gameObject);
    }
}
