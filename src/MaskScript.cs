/*
 * A wearable mask whose prompt and availability come from plain fields. Using it first drops any
 * mask already worn, then hides this mask under the player object and passes it to
 * PlayerMovement.EquipMask.
 */
using UnityEngine;
public class MaskScript : MonoBehaviour, IInteractable
{
    public Sprite maskSprite;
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
        // A worn mask is dropped before this one is worn.
        if (PlayerMovement.instance.userMask != null)
            PlayerMovement.instance.DropCurrentMask();

        transform.SetParent(PlayerMovement.instance.transform);
        gameObject.SetActive(false);
        PlayerMovement.instance.EquipMask(this);
    }
}
