using UnityEngine;

/// <summary>
/// Breaks only when the colliding object's name is exactly "Player1"; any other hit leaves the
/// brick in place.
/// </summary>
public class Brick : MonoBehaviour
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
        if (col.gameObject.name == "Player1")
        {
            gameObject.SetActive(false);
        }
    }
}
