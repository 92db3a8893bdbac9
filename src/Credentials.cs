using UnityEngine;

/// <summary>
/// This class has no behaviour; its methods are empty.
/// </summary>
public class Credentials : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
