using UnityEngine;

public class level7Door : MonoBehaviour
{
    public static GameObject doorObject;

    // Start is called before the first frame update
    void Start()
    {
        // Static, so every script shares the one door found by this name.
        doorObject = GameObject.Find("level7Door");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void OnCollisionEnter2D(Collision2D col)
    {
        Debug.Log("doorHit");
        // Any collision opens the door once the key has been picked up. It also hides the key.
        if (level7Key.pickedUp)
        {
            doorObject.SetActive(false);
            level7Key.keyObject.SetActive(false);
        }
    }
}
