/// <summary>
/// Text to show, whether use is allowed now, and the use itself.
/// </summary>
public interface IInteractable
{
    string GetInteractionText();
    bool CanInteract();
    void Interact();
}
