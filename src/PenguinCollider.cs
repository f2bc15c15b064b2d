/*
 * Forwards physics collisions to the owning Penguin in a way that depends on the game state.
 */
using UnityEngine;
public class PenguinCollider : MonoBehaviour
{
    public Penguin penguin;
    void OnCollisionEnter(Collision col)
    {
        PenguinCollider other = col.gameObject.GetComponent<PenguinCollider>();

        if (GameManager.Instance.currentState == GameManager.State.Play)
        {
            if (other != null)
            {
                penguin.OnTriggerCollision(col, other.penguin);
            }
        }
        else if (GameManager.Instance.currentState == GameManager.State.Over)
        {
            // Passes its own penguin as the other party, because the struck object may have no
            // PenguinCollider.
            penguin.OnTriggerCollision(col, penguin);
        }
    }
}
