/*
 * Flings a fallen hat upward with a random sideways push, spins it every frame and destroys it
 * after four seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeadHat : MonoBehaviour {
    // Use this for initialization
    void Start () {
        // Scaling by mass and gravityScale gives a similar launch whatever the body's settings.
        GetComponent<Rigidbody2D>().AddForce(Vector3.up * (Random.Range(15f, 30f) * GetComponent<Rigidbody2D>().mass * GetComponent<Rigidbody2D>().gravityScale * 20f));
        GetComponent<Rigidbody2D>().AddForce(Vector3.right * (Random.Range(-10f, 10f) * GetComponent<Rigidbody2D>().mass * GetComponent<Rigidbody2D>().gravityScale * 20f));
        StartCoroutine(Die());
    }
	
	// Update is called once per frame
	void Update () {
        // The speed is drawn again each frame, from 500 to 1500 degrees per second.
        transform.Rotate(Vector3.forward * Random.Range(500f, 1500f) * Time.deltaTime);
    }

    IEnumerator Die()
    {
        yield return new WaitForSeconds(4);
        Destroy(gameObject);
    }
}
