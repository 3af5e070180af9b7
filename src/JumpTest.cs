using UnityEngine;

/// <summary>
/// a is a one-shot trigger: setting it fires one jump and Jump clears it.
/// </summary>
public class JumpTest : MonoBehaviour
{
    public bool a;
    public float jp;
    private Rigidbody2D _rigidbody2D;
    public float asdasd;
    // Start is called before the first frame update
    void Start()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if(a)
        {
            Jump();
        }
    }
    public void Jump()
    {
        Vector2 jumpVelocity=new Vector2(asdasd,jp);

        // Velocity is cleared first so the impulse gives the same jump whatever the body was
        // doing.
        _rigidbody2D.velocity = Vector2.zero;
        _rigidbody2D.AddForce(jumpVelocity, ForceMode2D.Impulse);
        a = false;
    }
}
