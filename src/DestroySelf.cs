/*
 * Removes its own object 1.5 seconds after Start, by a coroutine, so spawned effects clear
 * themselves away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroySelf : MonoBehaviour {
    // Use this for initialization
    void Start () {
        StartCoroutine(Die());
    }

    IEnumerator Die()
    {
        yield return new WaitForSeconds(1.5f);
        Destroy(gameObject);
    }
}
