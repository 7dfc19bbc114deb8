using UnityEngine;

/// <summary>
/// A leaf box that loses health while suck or blow colliders touch it. It spits out leaves, and
/// when broken it drops an item or a random enemy.
/// </summary>
public class collectableBehavior : MonoBehaviour {

	public bool random;
	public GameObject objectToSpawn;
	public GameObject Leaf;
	public GameObject npc1;
	public GameObject npc2;
	public int pointsToAdd;
	public float hp;
	private float defaultHP;
	private Animator animator;
	private float LeafsOnTriggerStay;
	private int numOfLeaf;
	private int randomNum;
	private bool spawnLeaf;
	private bool broken;

	private int totalScroll; 
	// Use this for initialization
	void Start () {
		animator = gameObject.GetComponent<Animator> ();
		defaultHP = hp;
	}

	// Update is called once per frame
	void Update () 
	{
		gameObject.transform.position = transform.position + new Vector3 (0, 0, 0);
	}
		
	void OnTriggerEnter2D(Collider2D other) {				// leaves are spawned in the amount of how much time the box is hit by a blow collider

		if(other.gameObject.name == "BlowBox" || other.gameObject.name == "SuckBox")
		{
			// Damage goes by frame time, at 10 health per second of contact.
			hp-=10 * Time.deltaTime;
			LeafsOnTriggerStay+=Time.deltaTime;
			// On entry, a leaf is spawned only once the accumulator passes 0.1 seconds.
			if(LeafsOnTriggerStay > 0.1)
			{
				Instantiate (Leaf, new Vector3 (Random.Range(transform.position.x -3f,transform.position.x +3f),Random.Range(transform.position.y -4f,transform.position.y +4f)), Quaternion.identity);
				LeafsOnTriggerStay = 0;
			}
			checkHP ();
		}
	}
		
	void OnTriggerStay2D(Collider2D other) {				// leaves are constantly spawned when triggered by suck or blow 

		if(other.gameObject.name == "BlowBox" || other.gameObject.name == "SuckBox")
		{
			hp -= (10 * Time.deltaTime);
			LeafsOnTriggerStay+= Time.deltaTime;
			// While contact lasts, a leaf is spawned every physics step.
			Instantiate (Leaf, new Vector3 (Random.Range(transform.position.x -3f,transform.position.x +3f),Random.Range(transform.position.y -4f,transform.position.y +4f)), Quaternion.identity);
			checkHP ();
		}
	}
		
	void checkHP()									// check the health of the leaf spawner
	{
		// Above 2/3 of the start health, the size is not changed here.
		if ((hp < (defaultHP * 2 / 3))&&(hp > (defaultHP * 1 / 3))) {		
			animator.SetInteger ("size", 2);
		} 
		if ((hp < (defaultHP * 1 / 3))&&(hp > 0)) {
			animator.SetInteger ("size", 1);
		}
		// Once health drops below 0, the contents spawn once; later hits before destruction do nothing.
		if (hp < 0 && !broken) {
			animator.SetInteger ("size", 1);
			spawnAndDestroy ();
		}
	}

	void spawnAndDestroy()							// spawn the item and destroy the box
	{
		broken = true;
		animator.SetInteger ("size", 1);					// change the array of the animator to destroyed
		// Range with integers excludes the maximum, so this gives 50 to 99 leaves.
		numOfLeaf = Random.Range(50,100);		
		do{
			numOfLeaf--;													// count how many leaves this leaf spawner is holding to randomly spawn the leaf
			Instantiate (Leaf, new Vector3 (Random.Range(transform.position.x -3f,transform.position.x +3f),Random.Range(transform.position.y -4f,transform.position.y +4f)), Quaternion.identity);
		}while(numOfLeaf > 0);

		if(!random)												// the box will spawn items
		{
			Instantiate (objectToSpawn, transform.position, Quaternion.identity);
		}

		else if(random)											// the box will spawn enemies or NPC
		{
			// Range(1, 3) gives only 1 or 2, so each enemy has an equal chance.
			randomNum = Random.Range (1, 3); 				// generating number for spawning npc randomly
			if (randomNum == 1) 							// enemy1
			{							
				ScoreManager.Addpoints (pointsToAdd);		// spawn enemy and add enemy's point value to score
				Instantiate (npc1, new Vector3 (transform.position.x, transform.position.y), Quaternion.identity);				// INSTANTIATE thorn
			} 
			if (randomNum == 2) 						// enemy2
			{							
				ScoreManager.Addpoints (pointsToAdd);		// spawn enemy and add enemy's point value to score
				Instantiate (npc2, new Vector3 (transform.position.x, transform.position.y), Quaternion.identity);				// INSTANTIATE thorn
			} 
		}
		Destroy (gameObject);									// destroy the box
	}
}
