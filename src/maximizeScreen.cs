using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class maximizeScreen : MonoBehaviour {

	void Start () 
	{

		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();

		// Figure out the target width and height, according to the device resolution
		float targetHeight = Camera.main.orthographicSize * 2.0f;
		// Width follows the screen aspect ratio, e.g. orthographicSize 5 on 1920x1080 gives 10
		// high by about 17.8 wide.
		float targetWidth = targetHeight / Screen.height * Screen.width;
		
		// Set the transform's scale so that the sprite is stretched to those dimensions
		transform.localScale = new Vector3(
			targetWidth / spriteRenderer.sprite.bounds.size.x,
			targetHeight / spriteRenderer.sprite.bounds.size.y,
			1.0f);
	}
}
