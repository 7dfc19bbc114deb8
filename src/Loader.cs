/*
 * Instantiates the gameManger prefab in Awake while GameManager.instance is still null.
 */
using UnityEngine;

public class Loader : MonoBehaviour
{
    public GameObject gameManger;

    void Awake()
    {
        if(GameManager.instance == null)
        {
            Instantiate(gameManger);
        }
    }
}
