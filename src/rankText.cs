/*
 * Sets the animator's Rank from the share of collectables collected, as reported by ScoreManager:
 * 0 for at least two thirds, 1 for at least one third, and 2 below that.
 */
using UnityEngine;

public class rankText : MonoBehaviour {
	
	private float totalCollectables;
	private float collected;
	
	private Animator animator;
	// Use this for initialization
	void Start () {

		animator = this.gameObject.GetComponent<Animator>();
		totalCollectables = ScoreManager.totalCollectables;
		collected = ScoreManager.totalCollected;
		setText();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void setText()
    {
		// The three checks don't overlap: with 9 collectables, collecting 6 gives 0, 4 gives 1 and
		// 2 gives 2.
		if(collected >= (totalCollectables/3)*2)
        {
			animator.SetInteger ("Rank", 0);
        }
        if (collected < totalCollectables / 3)
        {
			animator.SetInteger ("Rank", 2);
        }
        if ((collected >= totalCollectables / 3) && (collected < (totalCollectables / 3) * 2))
        {
			animator.SetInteger ("Rank", 1);
        }


    }
}
