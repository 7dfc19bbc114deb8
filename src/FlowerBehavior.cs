using UnityEngine;

public class FlowerBehavior : MonoBehaviour
{
    // Start is called before the first frame update

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
 
        // A poison cloud is spawned every frame for the whole lifetime, so the spawn rate follows
        // the frame rate.
        SpawnPoison();
        lifeTime -= Time.deltaTime;
        if (lifeTime < 0)
        {
            Destroy(this.gameObject);
        }
    }


    public float cloudForce;

    public float lifeTime;

    void SpawnPoison()
    {
        GameObject go = Instantiate(Resources.Load("Poison_Cloud"), transform.position, Quaternion.identity) as GameObject;
        // The random direction is three-dimensional; only its x and y affect the 2D body, so push
        // strength varies between clouds.
        go.GetComponent<Rigidbody2D>().AddForce(Random.insideUnitSphere * cloudForce);
    }
}
