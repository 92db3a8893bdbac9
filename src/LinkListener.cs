/*
 * Opens the address passed to OpenWeb with Application.OpenURL.
 */
using UnityEngine;

public class LinkListener : MonoBehaviour {

	public void OpenWeb (string address) {
        Application.OpenURL(address);
	}
}
