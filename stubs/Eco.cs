// Stand-in for the game server's API: only the members src/ and the start call. It is not the server.
using System;
using System.Collections.Generic;
using System.Linq;
using Eco.Gameplay.Players;
using Eco.Shared.Localization;
using Eco.Shared.Serialization;

namespace Eco.Core.Items { }
namespace Eco.Core.Plugins { }
namespace Eco.Shared.Networking { }
namespace Eco.Gameplay.GameActions { }

namespace Eco.Shared.Localization
{
    public struct LocString
    {
        private readonly string text;
        public LocString(string text) { this.text = text; }
        public override string ToString() { return text; }
    }

    public static class Localizer
    {
        public static LocString DoStr(string text) { return new LocString(text); }
    }
}

namespace Eco.Shared.Serialization
{
    public class SerializedAttribute : Attribute { }
}

namespace Eco.Core.Utils
{
    public class Result
    {
        public readonly bool Success;
        public Result(bool success) { Success = success; }
    }
}

namespace Eco.Gameplay.Items
{
    using Eco.Core.Utils;

    public class WeightAttribute : Attribute
    {
        public WeightAttribute(int weight) { }
    }

    public abstract class Item
    {
        private static readonly Random random = new Random();
        private static readonly Type[] itemTypes = typeof(Item).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(Item)) && !t.IsAbstract).ToArray();

        public virtual LocString DisplayName { get { return Localizer.DoStr(GetType().Name); } }
        public virtual LocString DisplayDescription { get { return DisplayName; } }
        public virtual string Group { get { return "Items"; } }
        public string FriendlyName { get { return DisplayName.ToString(); } }
        public Type Type { get { return GetType(); } }
        public static Item RandomItem { get { return (Item)Activator.CreateInstance(itemTypes[random.Next(itemTypes.Length)]); } }

        public virtual void OnUsed(Player player, ItemStack itemStack) { }
        public virtual void OnSelected(Player player, ItemStack itemStack) { }
    }

    public class ItemStack
    {
        public Inventory Parent;
        public Item Item;
        public int Quantity;
    }

    public class Inventory
    {
        private readonly int slots;
        public Inventory(int slots) { this.slots = slots; }
        public readonly List<ItemStack> Stacks = new List<ItemStack>();

        public Result TryAddItem(Item item)
        {
            ItemStack stack = Stacks.FirstOrDefault(s => s.Item.Type == item.Type);
            if (stack == null && Stacks.Count < slots)
            {
                stack = new ItemStack { Parent = this, Item = item };
                Stacks.Add(stack);
            }
            if (stack == null)
            {
                return new Result(false);
            }
            stack.Quantity++;
            return new Result(true);
        }

        public Result TryRemoveItem(Type type)
        {
            ItemStack stack = Stacks.FirstOrDefault(s => s.Item.Type == type);
            if (stack == null)
            {
                return new Result(false);
            }
            if (--stack.Quantity == 0)
            {
                Stacks.Remove(stack);
            }
            return new Result(true);
        }
    }

    public static class ItemUtils
    {
        // An inventory is saved with the world.
        public static bool CanItemExistInInventories(Item item) { return Attribute.IsDefined(item.Type, typeof(SerializedAttribute)); }
    }
}

namespace Eco.Gameplay.Skills
{
    public class Skill
    {
        public readonly string Name;
        // The running total of points spent, one entry per level bought.
        public readonly List<int> PointsSpent;
        public Skill(string name, params int[] pointsSpent) { Name = name; PointsSpent = pointsSpent.ToList(); }
        public int Level { get { return PointsSpent.Count; } }
        public void ForceSetLevel(int level) { PointsSpent.RemoveRange(level, PointsSpent.Count - level); }
    }

    public class Skillset
    {
        public readonly List<Skill> Skills = new List<Skill>();
    }
}

namespace Eco.Gameplay.Property
{
    public interface IOwnableHandle { }

    public class Deed
    {
        public readonly List<IOwnableHandle> OwnedObjects = new List<IOwnableHandle>();
        public void RemoveOwnable(IOwnableHandle handle) { OwnedObjects.Remove(handle); }
    }
}

namespace Eco.Gameplay.Players
{
    using Eco.Gameplay.Items;
    using Eco.Gameplay.Property;
    using Eco.Gameplay.Skills;

    public class User
    {
        public string Name;
        public bool IsAdmin;
        public bool LoggedIn;
        public int XP; // unspent skill points
        public readonly Skillset Skillset = new Skillset();
        public Inventory Inventory;
        public readonly List<Deed> Deeds = new List<Deed>();
        public IEnumerable<Deed> GetAllProperty() { return Deeds; }
        // Sends the user's new state to their client.
        public void Tick() { Console.WriteLine("[" + Name + "] " + XP + " skill points"); }
    }

    public class Player
    {
        public readonly User User;
        public Player(User user) { User = user; }
    }

    public static class UserManager
    {
        public static readonly List<User> Users = new List<User>();
        public static User FindUserByName(string name) { return Users.FirstOrDefault(u => u.Name == name); }
    }
}

namespace Eco.Gameplay.Systems.Chat
{
    using Eco.Gameplay.Players;

    public interface IChatCommandHandler { }

    public enum ChatAuthorizationLevel { User, Admin }

    public class ChatCommandAttribute : Attribute
    {
        public readonly string HelpText;
        public readonly ChatAuthorizationLevel AuthLevel;
        public ChatCommandAttribute(string helpText, ChatAuthorizationLevel authLevel) { HelpText = helpText; AuthLevel = authLevel; }
    }

    public static class ChatManager
    {
        /// <summary>
        /// This stub writes "[name] text" to the console, and the tests match those lines; the game
        /// server sends the text to that user's chat instead.
        /// </summary>
        public static void ServerMessageToPlayerAlreadyLocalized(string text, User user) { Console.WriteLine("[" + user.Name + "] " + text); }
    }

    public static class AdminCommands
    {
        public static void GiveSkillPoints(User admin, User target, int points) { target.XP += points; }
    }
}
