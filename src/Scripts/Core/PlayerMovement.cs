/*
 * Moves and turns one player using axes named with the player suffix, such as "Horizontal1". Each
 * frame the position shifts directly by input × deltaTime × speed, and the facing eases toward the
 * input direction.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public string player = "1";
    public GameObject hand;
    public float speed;
    private float lastAngle;
    Rigidbody2D rb;
    public Animator anim;
    public GameObject sprite;

    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        anim = sprite.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        float moveHor = Input.GetAxis("Horizontal" + player);
        float moveVert = Input.GetAxis("Vertical" + player);
        Vector2 move = new Vector2(moveHor, moveVert);

        rb.position += move * Time.deltaTime * speed;

        var angle = Mathf.Atan2(moveVert, moveHor) * Mathf.Rad2Deg;
        // The blend factor scales with input, about 0.33 per frame at 60 fps with full stick. It
        // is zero without input, so the last facing is kept rather than turning toward atan2's 0.
        lastAngle = Mathf.LerpAngle(lastAngle, angle, Time.deltaTime * move.magnitude * 20);
        gameObject.transform.rotation = Quaternion.Euler(0f, 0f, lastAngle);

        anim.SetFloat("isWalking", move.magnitude);

        if (move != Vector2.zero)
        {
            anim.SetTrigger("walk");
        }
        else
            anim.SetTrigger("idle");
    }
}
