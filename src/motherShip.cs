/*
 * Watches the Leaf-tagged objects every late frame and refetches them before each check. Once the
 * last one found is off-screen and more than 100 units from the player, it destroys every leaf and
 * spawns Infected objects near where the middle leaf was. At Start it shows the controller
 * tutorial if a joystick is reported and the other tutorial if not, but only when both objects
 * exist.
 */
using UnityEngine;


public class motherShip : MonoBehaviour {

	public GameObject Infected;
	public GameObject player;
	private GameObject[] leafs;
	private GameObject mkTutorial;
	private GameObject controllerTutorial;
	private Animator collectableAnimator;
	private Vector2 collectablePos;

	private int totalLeafs;
	
	// Use this for initialization
	void Start () {
		restart();
		mkTutorial = GameObject.Find("Tutorials");
		controllerTutorial = GameObject.Find("Controller_Tutorial");
		if(Input.GetJoystickNames().Length > 0 && controllerTutorial != null && mkTutorial != null)
		{
			controllerTutorial.SetActive(true);
			mkTutorial.SetActive(false);
		}else if(Input.GetJoystickNames().Length == 0 && controllerTutorial != null && mkTutorial != null)
		{
			mkTutorial.SetActive(true);
			controllerTutorial.SetActive(false);
		}

	}
	
	// Update is called once per frame
	void LateUpdate () {
		if(leafs.Length > 0)
			checkDistance();
		else{
			restart();
		}
	}

	void FindLeafs()
	{
		leafs = GameObject.FindGameObjectsWithTag("Leaf");
	}

	void checkDistance()
	{
		restart();
		if(leafs.Length != 0)
		{
			if(leafs[leafs.Length-1].GetComponent<Renderer>().isVisible == false )
			{
				if(((player.transform.position - leafs[leafs.Length-1].transform.position)*-1).magnitude > 100)
				{
						
					totalLeafs = leafs.Length;
					// The position is read before the loop below destroys the leaves.
					collectablePos = leafs[leafs.Length/2].transform.position;
						for(int i =0; i < totalLeafs; i++)
						{
							Destroy(leafs[i]);
						}
						SpawnCollectables();
				}
				
			}
		}
	}

	void SpawnCollectables()
	{
		// One spawn per started block of 300 leaves: 650 leaves gives j = 650, 350 and 50, so
		// three spawns, each within 10 units of the saved position.
		for(int j =totalLeafs; j > 0; j -= 300)
		{
			Instantiate(Infected, new Vector2(Random.Range(collectablePos.x-10, collectablePos.x+10),Random.Range(collectablePos.y-10, collectablePos.y+10)),Quaternion.identity);
		}
	}

	void restart()
	{
		leafs = GameObject.FindGameObjectsWithTag("Leaf");	
	}

}
