using UnityEngine;

public class level7Key : MonoBehaviour
{
    public Rigidbody2D key;
    public static bool pickedUp;
    public GameObject player2;
    public static GameObject keyObject;


    // Start is called before the first frame update
    void Start()
    {
        // Static, so the door script can hide the key it finds by this name.
        keyObject = GameObject.Find("level7Key");
    }

    // Update is called once per frame
    void Update()
    {
        if (pickedUp)
        {
            // Once picked up, the key follows player2, three units above it, every frame.
            key.transform.position = new Vector2(player2.transform.position.x, player2.transform.position.y + 3f);
        }
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        // Any trigger contact counts as a pickup. The static flag is shared by all instances.
        pickedUp = true;
    }
}
