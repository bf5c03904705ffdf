/*
 * The first collision with this object starts a coroutine. While canLower is true, it lowers the
 * spike by 1 unit every half second, six times, so 6 units over about 3 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpikeThings : MonoBehaviour
{
    public GameObject pressurePlate;
    public GameObject spike;
    public bool canLower = true;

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
        if (canLower)
        {
            StartCoroutine("spikeLower");
        }
    }

    public IEnumerator spikeLower()
    {
        // The flag is cleared before the first step so further contacts start no second run, and
        // nothing here sets it back.
        canLower = false;
        for (int i = 0; i < 6; i++)
        {
            spike.transform.localPosition = new Vector2(spike.transform.localPosition.x, spike.transform.localPosition.y - 1);
            yield return new WaitForSeconds(0.5f);
            Debug.Log(i);
        }
            
    }
}
