using UnityEngine;

public class CannonBall : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnCollisionEnter2D(Collision2D col)
    {
		// Every collision sends the ball back to height 5 at its current x and drops it at 5 units
		// per second.
		GetComponent<Rigidbody2D>().transform.position = new Vector2(GetComponent<Rigidbody2D>().transform.position.x, 5f);
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, -5f);
    }
}
