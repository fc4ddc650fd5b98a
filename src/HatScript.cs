/*
 * Moves a falling hat that can stack on the player. An ungrabbed hat drops at scrollSpeed and
 * wobbles within ten degrees of upright. When it meets the top of the stack or a hatless player
 * from above, it becomes the player's child, takes the Landed tag and raises player.landed. Die
 * makes Update spawn one pop-up per multiplier before swapping the hat for deadSelf, while Fall
 * swaps it at once.
 */
using UnityEngine;

public class HatScript : MonoBehaviour
{
    public float scrollSpeed;
    public bool grabed;
    public GameObject deadSelf;
    public GameObject popUp;

    float posY;
    float rotZ;
    public int multiplier = 1;
    bool dead;
    PlayerScript player;
    Vector3 pos;

    // Use this for initialization
    void Start()
    {
        player = FindObjectOfType<PlayerScript>();
        // Mirrors the spawn height: a hat spawned at y 6 is destroyed once it falls below -6,
        // unless it is dying.
        posY = -transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        if (dead)
        {
            // With a multiplier of 3, three frames each spawn a pop-up and the fourth replaces the
            // hat. Unparenting stops it from moving with the player meanwhile.
            if (multiplier > 0)
            {
                transform.parent = null;
                SpawnText();
                multiplier--;
            }
            else
            {
                Vector3 deadPos = new Vector3(transform.position.x, transform.position.y, transform.position.z - 2);
                Instantiate(deadSelf, deadPos, Quaternion.identity);
                Destroy(gameObject);
            }
        }
        if (!grabed)
        {
            transform.position += Vector3.down * scrollSpeed * Time.deltaTime;
            transform.Rotate(Vector3.forward * Random.Range(-500f, 500f) * Time.deltaTime);
            // Maps the angle from 0–360 to -180–180 before clamping, so 350 becomes -10 rather
            // than being clamped to 10.
            rotZ = Mathf.Clamp((transform.localEulerAngles.z + 180) % 360 - 180, -10, 10);
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, rotZ);

        }
        if (transform.position.y < posY && dead == false)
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
                // A hat joins the stack only if it is above the current top; player.landed then
                // rises to this hat's height.
                if (transform.position.y > player.landed)
                {
                    // Lowering local z by the child count gives each new hat in the stack its own
                    // depth.
                    transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - player.transform.childCount);
                    grabed = true;
                    player.landed = transform.position.y;
                    gameObject.tag = "Landed";
                    gameObject.transform.parent = player.gameObject.transform;
                }
            }
            else if (other.gameObject.tag == "PlayerNoHat")
            {
                // The hat must be more than 0.75 above the hatless player's position to count as
                // landing on the head.
                if (transform.position.y > other.transform.position.y + 0.75f)
                {
                    grabed = true;
                    player.landed = transform.position.y;
                    gameObject.tag = "Landed";
                    gameObject.transform.parent = player.gameObject.transform;
                }
            }
        }
    }
    void SpawnText()
    {
        pos = new Vector3(Random.Range(gameObject.transform.position.x - 0.4f, gameObject.transform.position.x + 0.4f), gameObject.transform.position.y - Random.Range(0.3f, 0.7f), gameObject.transform.position.z);

        Instantiate(popUp, pos, Quaternion.identity);
    }
    public void Die()
    {
        dead = true;
    }

    public void Fall()
    {
        dead = true;
        Vector3 deadPos = new Vector3(transform.position.x, transform.position.y, transform.position.z - 2);
        Instantiate(deadSelf, deadPos, Quaternion.identity);
        Destroy(gameObject);
    }

}
