/*
 * Provides an admin chat command that sets every skill of a named user to level 0 and, when refund
 * is true, gives skill points back. For each skill above level 0, the refund adds the last entry
 * of its PointsSpent list, scales the total by a multiplier and grants it through
 * AdminCommands.GiveSkillPoints. The target user is told only if they are logged in.
 */
using Eco.Core.Utils;
using Eco.Gameplay.Players;
using Eco.Gameplay.Skills;
using Eco.Gameplay.Systems.Chat;
using System;

namespace Eco.Mods
{
    public class ResetSkillsCommand : IChatCommandHandler
    {
        /// <summary>
        /// With 1.0 the total is refunded unchanged; the float result is rounded by Convert.ToInt32
        /// before it is granted.
        /// </summary>
        private const float skillPointsRefundMultiplier = 1.0f;

        [ChatCommand("Resets all skillpoints of given player with or without refund", ChatAuthorizationLevel.Admin)]
        public static void ResetSkills(User user, string player, bool refund)
        {
            // Returns without any message when the caller isn't an admin or the name is empty.
            if(user.IsAdmin)
            {
                if (player.Length > 0)
                {
                    int spent = 0;
                    float points = 0.0f;

                    User resetUser = UserManager.FindUserByName(player);
                    if (resetUser == null)
                    {
                        ChatManager.ServerMessageToPlayerAlreadyLocalized("'" + player + "' not found!", user);
                        return;
                    }
                    // Each skill's level is read before ForceSetLevel(0) in the same pass, so the
                    // refund uses the level from before the reset.
                    foreach (Skill skill in resetUser.Skillset.Skills)
                    {
                        if (refund)
                        {
                            if (skill.Level > 0)
                            {
                                 spent += skill.PointsSpent[skill.PointsSpent.Count - 1];
                            }
                            // Recomputed from the running total on each pass, so after the loop it
                            // holds the full sum; for example, last entries 3 and 5 give spent 8
                            // and points 8.0.
                            points = spent * skillPointsRefundMultiplier;
                        }
                        skill.ForceSetLevel(0);
                    }

                    // Also runs without a refund, in which case points is still 0 and zero points
                    // are granted.
                    AdminCommands.GiveSkillPoints(user, resetUser, Convert.ToInt32(points));

                    if(resetUser.LoggedIn)
                    {
                        if (refund)
                        {
                            ChatManager.ServerMessageToPlayerAlreadyLocalized(user.Name + " removed all your skills! Refund: " + points.ToString(), resetUser);
                        }
                        else
                        {
                            ChatManager.ServerMessageToPlayerAlreadyLocalized(user.Name + " removed all your skills! No refund!", resetUser);
                        }     
                    }
                }
            }
        }
    }
}
