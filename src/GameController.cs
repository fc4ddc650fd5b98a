/*
 * Runs the round's UI and scene flow. StartGame plays an intro that shrinks the kid and spawns
 * hats, then reloads GameScene after three seconds. GameOver switches to the dead UI, requests a
 * banner and saves a new best score. Video stores the score in the watchedVideo pref before
 * reloading, and Start reads it back once to resume that score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using AppAdvisory.social;

public class GameController : MonoBehaviour
{
    public GameObject aliveUI;
    public GameObject deadUI;
    public GameObject[] hat;
    public GameObject kid;
    public GameObject smallKid;
    public GameObject text;
    public GameObject button;
    public Transform spawn;
    public adScript adLoadergo;

    private bool start;
    private PlayerScript player;


    // Use this for initialization
    void Start()
    {
        adLoadergo = FindObjectOfType<adScript>();

        player = FindObjectOfType<PlayerScript>();
        // Zero means no resume is waiting; clearing it stops the score from carrying into later
        // reloads.
        if (PlayerPrefs.GetInt("watchedVideo") != 0)
        {
            player.score = PlayerPrefs.GetInt("watchedVideo");
            PlayerPrefs.SetInt("watchedVideo", 0);
            Application.targetFrameRate = 60;

        }

    }

    // Update is called once per frame
    void Update()
    {
        if (start)
        {
            // Shrinks by 5 each frame; once the scale goes negative the intro stops and hides the
            // kid and the text.
            if (kid.transform.localScale.x >= 0)
                kid.transform.localScale -= new Vector3(5, 5, 1);
            else
            {
                start = false;
                text.SetActive(false);
                kid.SetActive(false);

            }
            text.transform.position += new Vector3(0, 0.1f, 0);
            // Each frame of the intro spawns one copy of every hat prefab at the spawn point.
            for (int i = 0; i < hat.Length; i++)
            {
                Instantiate(hat[i], spawn.position, Quaternion.identity);
            }
        }
    }


    public void Restart()
    {
        adLoadergo.bannerView.Destroy();
        SceneManager.LoadScene("GameScene");
    }

    public void GameOver()
    {
        adLoadergo.RequestBanner();
        aliveUI.SetActive(false);
        deadUI.SetActive(true);
        gameObject.GetComponent<AudioSource>().Stop();
        // A score is reported and saved only when it beats the stored best.
        if (PlayerPrefs.GetInt("Score") < player.score)
        {
            LeaderboardManager.ReportScore("YOUR_LEADERBOARD_ID", player.score);
            PlayerPrefs.SetInt("Score", player.score);
        }
    }

    public void Video()
    {

        PlayerPrefs.SetInt("watchedVideo", player.score);
        adLoadergo.bannerView.Destroy();
        SceneManager.LoadScene("GameScene");
    }


    public void StartGame()
    {
        start = true;
        StartCoroutine(Show());
        StartCoroutine(StartLevel());
        // The null-conditional allows for no banner having been requested yet.
        adLoadergo.bannerView?.Destroy();
    }

    IEnumerator Show()
    {
        yield return new WaitForSeconds(0.5f);
        smallKid.SetActive(true);
    }
    IEnumerator StartLevel()
    {
        yield return new WaitForSeconds(3f);

        adLoadergo.bannerView?.Destroy();
        SceneManager.LoadScene("GameScene");

    }
}
