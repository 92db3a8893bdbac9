/*
 * Each time the object is enabled, every child slides into place from one shared start point, one
 * screen height above this object's position.
 */
using UnityEngine;

public class MenuSlideIn : MonoBehaviour {
    public float animationTimer = 1.0f;

    void OnEnable()
    {
        float distance = Camera.main.pixelHeight;
        for (int i = 0; i < gameObject.transform.childCount; i++) {
            iTween.MoveFrom( gameObject.transform.GetChild (i).gameObject,transform.position + new Vector3(0, distance, 0),animationTimer);
        }
    }
}
