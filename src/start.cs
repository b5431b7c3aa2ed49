using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class start : MonoBehaviour {

	public GameObject TapToStart;
	public GameObject PleaseWait;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// The first left click or tap hides the prompt, shows the wait message and starts loading
		// the race scene.
		if (Input.GetMouseButtonDown(0) && TapToStart.activeInHierarchy) {
			TapToStart.SetActive (false);
			PleaseWait.SetActive (true);
			SceneManager.LoadSceneAsync ("CompleteScene");
		}
		
	}
}
