/*
 * Falls like a regular hat but never stacks. Landing on top of the stack scores 10 for each
 * stacked hat, kills every stacked hat and calls player.CowBoy. Touching a hatless player only
 * destroys it. In both cases deadSelf takes its place.
 */
using UnityEngine;

public class HatScrpitCB : MonoBehaviour
{
    public float scrollSpeed;
    public bool grabed;
    public GameObject deadSelf;
    float posY;
    float rotZ;

    PlayerScript player;

    // Use this for initialization
    void Start()
    {
        player = FindObjectOfType<PlayerScript>();
        posY = -transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        if (!grabed)
        {
            transform.position += Vector3.down * scrollSpeed * Time.deltaTime;
            transform.Rotate(Vector3.forward * Random.Range(-500f, 500f) * Time.deltaTime);
            rotZ = Mathf.Clamp((transform.localEulerAngles.z + 180) % 360 - 180, -10, 10);
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, rotZ);
        }
        if (transform.position.y < posY)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (gameObject.tag != "Landed")
        {
            if (other.gameObject.tag == "Landed")
            {
                if (transform.position.y > player.landed)
                {
                    // With 4 hats stacked the score rises by 40; every child of the player must
                    // carry a HatScript, since Die is called on it.
                    player.score += player.transform.childCount*10;
                    for (int i = 0; i < player.transform.childCount; i++)
                    {
                        // Die only marks the hats; their own Update then unparents them and spawns
                        // their pop-ups.
                        player.transform.GetChild(i).GetComponent<HatScript>().Die();
                    }
                    player.CowBoy();
                    Die();
                }
            }
            else if (other.gameObject.tag == "PlayerNoHat")
            {
               Die();
            }
        }
    }

    public void Die()
    {
        Vector3 deadPos = new Vector3(transform.position.x, transform.position.y, transform.position.z - 2);
        Instantiate(deadSelf, deadPos, Quaternion.identity);
        Destroy(gameObject);
    }
}
