/*
 * Shows the saved best score in a Text, padded with leading zeros to seven digits.
 */
using UnityEngine.UI;
using UnityEngine;

public class GetBestScore : MonoBehaviour {
    Text score;
    PlayerScript player;

    // Use this for initialization
    void Start () {

        score = GetComponent<Text>();

        player = FindObjectOfType<PlayerScript>();

        // Each branch adds enough zeros to fill seven digits: 4567 is over 999, so it gets "000"
        // and shows as 0004567. Zero or a negative score shows seven zeros, and anything above
        // 999999 shows as stored.
        if (PlayerPrefs.GetInt("Score") > 999999)
            score.text = PlayerPrefs.GetInt("Score").ToString();
        else if(PlayerPrefs.GetInt("Score") > 99999)
            score.text = "0"+PlayerPrefs.GetInt("Score").ToString();
        else if (PlayerPrefs.GetInt("Score") > 9999)
            score.text = "00" + PlayerPrefs.GetInt("Score").ToString();
        else if (PlayerPrefs.GetInt("Score") > 999)
            score.text = "000" + PlayerPrefs.GetInt("Score").ToString();
        else if (PlayerPrefs.GetInt("Score")> 99)
            score.text = "0000" + PlayerPrefs.GetInt("Score").ToString();
        else if (PlayerPrefs.GetInt("Score") > 9)
            score.text =  "00000"+ PlayerPrefs.GetInt("Score").ToString();
        else if (PlayerPrefs.GetInt("Score") > 0)
            score.text = "000000" + PlayerPrefs.GetInt("Score").ToString();
        else
            score.text = "0000000";

    }

}
