/*
 * Reloads the scene at build index 0 when the back button is clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverPanel : MonoBehaviour {

	public Button BackBtn;
	void Start () {
		BackBtn.onClick.AddListener (BackMain);
	}

	void Update () {
		
	}
	void BackMain()
	{
		SceneManager.LoadScene (0);
	}
}
