/*
 * Defines two consumable items that, when used or selected, give a reward and then remove one item
 * of that type from the inventory holding the stack. The coin adds 5 to the player's XP and sends
 * them a message. The gift adds between two and six random items, skipping items that cannot exist
 * in inventories and any item whose group name contains "Skill".
 */
using System;
using Eco.Core.Items;
using Eco.Core.Plugins;
using Eco.Gameplay.Players;
using Eco.Gameplay.Systems.Chat;
using Eco.Shared.Networking;
using Eco.Shared.Localization;
using Eco.Shared.Serialization;
using Eco.Gameplay.Items;
using Eco.Gameplay.Skills;

[Serialized]
[Weight(100)] // Item weight
public class JDCoinItem : Item
{
    public override LocString DisplayName { get { return Localizer.DoStr("JDCoinItem"); } }

    public override LocString DisplayDescription { get { return Localizer.DoStr("A mystic coin that provides 5 skillpoints."); } }

    /// <summary>
    /// OnUsed and OnSelected both give the reward, so either trigger uses up one coin; the reward
    /// is applied before the removal is attempted.
    /// </summary>
    public override void OnUsed(Player player, ItemStack itemStack) // Overriding the OnUsed event
    {
        AddSkillpoints(player); // Adding Skillpoints
        itemStack.Parent.TryRemoveItem(this.Type); // Removing the item
    }

    public override void OnSelected(Player player, ItemStack itemStack) // Overriding the OnSelect event
    {
        AddSkillpoints(player); // Adding Skillpoints
        itemStack.Parent.TryRemoveItem(itemStack.Item.Type); // Removing the item
    }

    private void AddSkillpoints(Player player)
    {
        // Adds a flat 5 to XP for each coin, whatever the current amount, then messages the user
        // and calls Tick.
        player.User.XP += 5;

        ChatManager.ServerMessageToPlayerAlreadyLocalized("Your feel more experienced." , player.User);
        player.User.Tick();
    }
}


[Serialized]
[Weight(1000)] // Item weight
public class JDGiftItem : Item
{

    public override LocString DisplayName { get { return Localizer.DoStr("JDGiftItem"); } }

    public override LocString DisplayDescription { get { return Localizer.DoStr("A little present box. Open only if u have at least 6 slots free!"); } }

    public override void OnUsed(Player player, ItemStack itemStack) // Overriding the OnUsed event
    {
        AddRandomItems(player);
        itemStack.Parent.TryRemoveItem(this.Type); // Removing the item
    }

    public override void OnSelected(Player player, ItemStack itemStack) // Overriding the OnSelect event
    {
        AddRandomItems(player);
        itemStack.Parent.TryRemoveItem(itemStack.Item.Type); // Removing the item
    }

    private void AddRandomItems(Player player)
    {
        Random rnd = new Random();
        // Next(2, 7) excludes its upper bound, so numItems is 2 to 6; six matches the free-slot
        // hint in the description.
        int numItems = rnd.Next(2, 7);

        while (numItems > 0) {
            Item newItem = Item.RandomItem;
            // Keeps drawing until the item can exist in inventories and its group name lacks
            // "Skill", messaging the player once for each rejected draw, so the number of redraws
            // has no fixed limit.
            while (!ItemUtils.CanItemExistInInventories(newItem) || newItem.Group.Contains("Skill"))
            {
                ChatManager.ServerMessageToPlayerAlreadyLocalized(newItem.Group + " removed!", player.User);
                newItem = Item.RandomItem;
            }

            // A failed add, for example into a full inventory, still decrements numItems, so that
            // draw gives nothing and no message is sent.
            if (player.User.Inventory.TryAddItem(newItem).Success)
            {
                ChatManager.ServerMessageToPlayerAlreadyLocalized(newItem.FriendlyName + " added!", player.User);
                ChatManager.ServerMessageToPlayerAlreadyLocalized("Group: " + newItem.Group, player.User);
            }

            numItems--;
        }
    }
}
