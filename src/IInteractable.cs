/// <summary>
/// Contract for objects a PlayerController acts on, each supplying its own interaction text.
/// </summary>
public interface IInteractable {
    void Interact(PlayerController player);
    string GetInteractionText();
}
