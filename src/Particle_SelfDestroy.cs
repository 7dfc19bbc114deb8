using UnityEngine;

public class Particle_SelfDestroy : MonoBehaviour
{
    private ParticleSystem particle;
    // Start is called before the first frame update
    void Start()
    {
        particle = transform.GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        // IsAlive includes child systems by default, so the object stays until every particle in
        // the hierarchy has ended.
        if (!particle.IsAlive())
        {
            Destroy(this.gameObject);
        }
        
    }
}
