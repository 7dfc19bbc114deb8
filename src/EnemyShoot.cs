using UnityEngine;

public class EnemyShoot : MonoBehaviour
{
    public GameObject EnemyBulletGo;
    public GameObject Player;

    // Start is called before the first frame update
    void Start()
    {
        // One shot only, one second after Start; nothing re-schedules it.
        Invoke("FireEnemyBullet",1);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void FireEnemyBullet()
    {
        if(Player!=null)
        {
            GameObject tempEnemyBullet = (GameObject)Instantiate(EnemyBulletGo);
            tempEnemyBullet.transform.position = transform.position;
            // The direction is computed but never applied, so the bullet keeps whatever motion its
            // prefab gives it.
            Vector2 direction = (Vector2)((Player.transform.position - tempEnemyBullet.transform.position));
        }
    }
}
