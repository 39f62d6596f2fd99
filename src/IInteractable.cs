/// <summary>
/// Responds to Interact, as Talkable does by handing itself to PlayerCamera.
/// </summary>
public interface IInteractable
{
    void Interact();
}
