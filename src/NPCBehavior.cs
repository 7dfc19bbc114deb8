/*
 * A spawned NPC that randomly faces left or right, walks toward a random point far below the
 * camera's view, and destroys itself once any of its sprites stops being rendered.
 */
using UnityEngine;

public class NPCBehavior : MonoBehaviour
{
    private Vector2 ExitScreen;
    private float speed = 6f;
    private Rigidbody2D rby2D;
    public Component[] renderers;
    private bool spriteCheck;
    private int flipX;

    // Start is called before the first frame update
    void Start()
    {
        // Yields 0 or 1, so about half of the NPCs are mirrored.
        flipX = Random.Range(0,2);
        if (flipX == 1)
        {

            transform.localScale = new Vector2(transform.localScale.x * -1, transform.localScale.y);
        }
        else
        {

        }

        // x is an integer from -60 to 60, and y lies 100 below the negated orthographic size; for
        // example, size 10 gives y = -110.
        ExitScreen = new Vector2(Random.Range(-60, 61), Camera.main.orthographicSize * -1 - 100);
        rby2D = GetComponent<Rigidbody2D>();
        renderers = this.gameObject.GetComponentsInChildren(typeof(SpriteRenderer));
    }

    // Update is called once per frame
    void Update()
    {
        ScreenExit();
    }

    void FixedUpdate()
    {

        SpriteOnBecameInvisible();
    }


    private void ScreenExit()
    {
        // Kinematic, so the position comes from MoveTowards rather than physics.
        rby2D.isKinematic = true;
        if (transform.position.y != ExitScreen.y)
        {
            transform.position = Vector2.MoveTowards(transform.position, ExitScreen, speed * Time.deltaTime);
        }
        float degrees = 0;
        transform.eulerAngles = new Vector3(0, 0, degrees);
        rby2D.AddForce(this.gameObject.transform.up * speed);
    }

    void SpriteOnBecameInvisible()
    {
        SpriteRenderer colour;

        foreach (SpriteRenderer item in renderers)
        {
            colour = item;
            // A single invisible renderer among the children is enough to destroy the whole NPC.
            if (!colour.isVisible)
            {
                Destroy(this.gameObject);
            }
        }
    }

}
