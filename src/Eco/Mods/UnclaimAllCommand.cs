/*
 * Provides an admin chat command that removes every owned object from every deed a named user
 * holds. It stops silently for callers who aren't admins or for an empty name, and tells the
 * caller when the name is unknown.
 */
using Eco.Gameplay.Property;
using Eco.Gameplay.GameActions;
using Eco.Gameplay.Players;
using Eco.Gameplay.Systems.Chat;
using Eco.Shared.Localization;
using System.Linq;

namespace Eco.Mods
{
    public class UnclaimAllCommand : IChatCommandHandler
    {
        [ChatCommand("Unclaim all properties of given player.", ChatAuthorizationLevel.Admin)]
        public static void UnclaimAll(User user, string player)
        {
            if (user.IsAdmin)
            {
                if (player.Length > 0)
                {
                    User unclaimUser = UserManager.FindUserByName(player);
                    if (unclaimUser == null)
                    {
                        ChatManager.ServerMessageToPlayerAlreadyLocalized("'" + player + "' not found!", user);
                        return;
                    }

                    // Deeds are never removed here, only the handles listed in each deed's
                    // OwnedObjects.
                    foreach (Deed deed in unclaimUser.GetAllProperty())
                    {
                        // Walks a copy, since RemoveOwnable changes OwnedObjects.
                        foreach (IOwnableHandle handle in deed.OwnedObjects.ToList())
                        {
                            deed.RemoveOwnable(handle);
                        }
                    }
                }
            }
        }
    }
}
