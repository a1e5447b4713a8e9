/*
 * Loads the scene at build index 1 when ClickPlay is invoked. On Start, it writes the application
 * version and PrimaryData.BalanceVersion into the VersionText and BalanceVersionText child labels.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

public class SceneScript : MonoBehaviour {
    public void ClickPlay () {
        SceneManager.LoadScene(1);
    }

    // Use this for initialization
    void Start () {
        transform.Find("VersionText").transform.GetComponent<Text>().text = "Game v" + Application.version;
        transform.Find("BalanceVersionText").transform.GetComponent<Text>().text = "Balance " + PrimaryData.BalanceVersion;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
