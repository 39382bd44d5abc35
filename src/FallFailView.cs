/*
 * Forwards any collider entering this trigger to the table controller as a failed drop.
 */
using UnityEngine;

public class FallFailView : MonoBehaviour
{
    private void OnTriggerEnter(Collider collider)
    {
        GameplayControllerContainer.Instance.tableController.CoinDropHandle(collider, false);
    }
}
