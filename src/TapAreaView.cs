/*
 * Each frame, calls TapSpawn when the first touch begins, unless that touch is over a UI element.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TapAreaView : MonoBehaviour
{
    void Update()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                // Keeps taps on HUD buttons from also triggering TapSpawn.
                if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    return;
                }
                GameplayControllerContainer.Instance.tapAreaController.TapSpawn();
            }
        }
    }
}
