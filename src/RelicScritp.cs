/*
 * A pickup that the player's interaction ray can target; interacting adds it to the player's relic
 * list.
 */
using UnityEngine;
public class RelicScritp : MonoBehaviour, IInteractable
{
    public string relicName;
    public string interactText;
    public bool canInteract = true;

    public string GetInteractionText()
    {
        return interactText;
    }

    public bool CanInteract()
    {
        return canInteract;
    }

    public void Interact()
    {
        PlayerMovement.instance.AddToRelicList(this);
        // Once inactive, its collider no longer takes raycasts, so it cannot be collected again.
        gameObject.SetActive(false);
    }

}
