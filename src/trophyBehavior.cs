/*
 * Tints the trophy sprite using the same thirds of collected to total collectables that set the
 * rank. It then scatters copies of scrolls within 10 units of the trophy, one for each collected
 * item.
 */
using UnityEngine;

public class trophyBehavior : MonoBehaviour {

	private float totalCollectables;
	private float collected;

	private SpriteRenderer renderer;

	public GameObject scrolls;
	// Use this for initialization
	void Start () {
		totalCollectables = ScoreManager.totalCollectables;
		collected = ScoreManager.totalCollected;


		renderer = this.gameObject.GetComponent<SpriteRenderer>();
		setColor();
		spawnScrolls ();

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void setColor()
	{
		if(collected >=(totalCollectables/3)*2)
			renderer.color = new Vector4(1f, 0.843f, 0f, 1f);
		if(collected < totalCollectables/3)
			renderer.color = new Vector4(0.545f, 0.271f, 0.075f, 1f);
		if(collected >= totalCollectables/3 && collected < (totalCollectables/3)*2)
			renderer.color = new Vector4(0.753f, 0.753f, 0.753f, 1f);
	}

	void spawnScrolls()
	{
		// Counts down by one from collected, so 5 collected gives 5 scrolls and 0 gives none.
		for(float i =collected; i > 0; i -= 1)
		{
			Instantiate(scrolls, new Vector3(Random.Range(transform.position.x-10, transform.position.x+10),Random.Range(transform.position.y-10, transform.position.y+10)),Quaternion.identity);
		}
	}


}
