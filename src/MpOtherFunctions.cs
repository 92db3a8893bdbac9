/*
 * Restores normal time scale at start and loads scenes by name.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class MpOtherFunctions : MonoBehaviour
{
	void Start(){
		Time.timeScale =1;
	}
	public void loadScene(string sceneName){
		SceneManager.LoadScene(sceneName);
	}
}
