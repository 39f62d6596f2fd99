/*
 * Base for pickups whose subclasses decide emptiness, interaction and granting. Awake registers a
 * localised got-item line under item.getKey for a non-empty, non-zenny pickup. BeginGet locks the
 * player's input and makes the player invincible until DialogManager's end event runs EndGet,
 * which unsubscribes itself.
 */
using UnityEngine;

public abstract class GetItem : MonoBehaviour, IInteractable
{
    [SerializeField, HideInInspector]
    protected AudioSource aS;
    public int id;
    public Item item;
    public int quantity;

    protected abstract bool CheckEmpty();
    public abstract void Interact();
    public abstract void Get();

    protected virtual void Awake()
    {
        if (!CheckEmpty() && !(item is ZennyItem))
        {
            // The getItem text is a format string that takes the item's localised name.
            string t = string.Format(Language.Read("getItem"), Language.Read(item.nameKey));
            Language.Add(item.getKey, t);
        }
    }

    private void OnValidate()
    {
        // Runs in the editor, so the AudioSource is stored in the serialized, hidden field before
        // play.
        aS = GetComponent<AudioSource>();
    }

    /// <summary>
    /// quantity is used only for zenny; a NormalItem is added once whatever the quantity, and other
    /// item types add nothing.
    /// </summary>
    protected void AddItem(int quantity)
    {
        if (item is ZennyItem)
        {
            DataManager.GetFile().zenny += quantity;
            return;
        }

        if (item is NormalItem)
        {
            DataManager.GetFile().normalItems.Add(item as NormalItem);
            return;
        }
    }

    protected virtual void BeginGet()
    {
        DialogManager.OnEnd += EndGet;
        Player.player.input.disabledLocal = true;
        Player.player.invincible = true;
    }

    protected virtual void EndGet()
    {
        DialogManager.OnEnd -= EndGet;
        Player.player.input.disabledLocal = false;
        Player.player.invincible = false;
    }
}
