/*
 * Keeps the cloud's sound playing while it exists. The cloud is destroyed once lifeTime seconds
 * have run out, or on any frame its Renderer is not visible to a camera.
 */
using UnityEngine;

public class PoisonCloudBehavior : MonoBehaviour {

    public float lifeTime;
    private Renderer render;
    private AudioSource audioSource;

	// Use this for initialization
	void Start () {

        render = gameObject.GetComponent<Renderer>();
        audioSource = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {

        lifeTime -= Time.deltaTime;
        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }
        if (lifeTime < 0.0f) {
            Destroy(gameObject);
        }

        if (render.isVisible == false) {
            Destroy(gameObject);
        }
	}
}
