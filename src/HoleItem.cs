/*
 * A pickup whose looted state is saved as its id in the current file's lootedHoles list.
 */
using UnityEngine;

public class HoleItem : GetItem
{
    protected override bool CheckEmpty()
    {
        // A negative id or one already looted counts as empty, and quantity is zeroed so the
        // dialog's conditions see nothing inside.
        if (id < 0 || DataManager.GetFile().lootedHoles.Contains(id))
        {
            quantity = 0;
            return true;
        }
        return false;
    }

    public override void Interact()
    {
        // Callbacks DialogManager reads during this conversation; they replace whatever another
        // pickup set under the same keys.
        DialogManager.Instance.InsertNumbers["getQuantity"] = () => quantity;
        DialogManager.Instance.Conditions["anythingInside"] = () => quantity > 0;

        Converser.Cache[transform].Begin();
        if (quantity > 0 && !(item is ZennyItem))
        {
            DialogLine[] lines = Converser.Cache[transform].Conversation.GetBehaviours<DialogLine>();
            for (int i = 0; i < lines.Length; i++)
            {
                // The first exiting line that is not the nothingInside one is pointed at the line
                // Awake registered for this item.
                if (lines[i].exitConversation && lines[i].dialogKey != "nothingInside")
                {
                    lines[i].dialogKey = item.getKey;
                    break;
                }
            }
        }

        BeginGet();
    }

    public override void Get()
    {
        if (quantity > 0)
        {
            aS.Play();
            // Saving the id makes CheckEmpty treat this hole as empty from now on, and zeroing
            // quantity makes a repeat call do nothing.
            DataManager.GetFile().lootedHoles.Add(id);
            AddItem(quantity);
            quantity = 0;
        }
    }
}
