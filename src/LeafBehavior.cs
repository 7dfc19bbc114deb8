/*
 * Gives each leaf a random whole-degree spin and places it at z = 0.
 */
using UnityEngine;

public class LeafBehavior : MonoBehaviour
{
    void Start()
    {
        transform.rotation = Quaternion.Euler(0f, 0f, Random.Range(0, 360));
        transform.position = new Vector3(transform.position.x, transform.position.y, 0f);
    }
}
