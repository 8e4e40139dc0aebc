// The start: plays the game server's part for the mod in src/, with a small world and chat lines typed.
using System;
using System.Linq;
using System.Reflection;
using Eco.Gameplay.Items;
using Eco.Gameplay.Players;
using Eco.Gameplay.Property;
using Eco.Gameplay.Skills;
using Eco.Gameplay.Systems.Chat;
using Eco.Shared.Serialization;

// An item of the world's own, which the gift must never hand out.
[Serialized]
public class SkillBookItem : Item
{
    /// <summary>
    /// The "Skill Books removed!" lines in the gift test print this group name, and the
    /// [Serialized] attribute lets this item pass the stub's CanItemExistInInventories check.
    /// </summary>
    public override string Group { get { return "Skill Books"; } }
}

/// <summary>
/// Implementing IOwnableHandle lets this object sit in a Deed, and ToString returning Name is why
/// the status line prints deeds as [Chest, Workbench].
/// </summary>
public class WorldObject : IOwnableHandle
{
    public string Name;
    public override string ToString() { return Name; }
}

public class Program
{
    public static void Main()
    {
        // Users is static and the tests call Main once per test in a single process, so the list
        // must be emptied before the users are added again.
        UserManager.Users.Clear();
        // Only Admin is an admin, and Bob is the only user who is not logged in.
        AddUser("Admin", true, true);
        AddUser("Alice", false, true);
        AddUser("Bob", false, false);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // For "Alice: use JDCoinItem", colon is 5, so the name is "Alice" and text is "use
            // JDCoinItem". With no colon, colon is -1, so user is null.
            int colon = line.IndexOf(':');
            User user = colon < 0 ? null : UserManager.FindUserByName(line.Substring(0, colon).Trim());
            string text = line.Substring(colon + 1).Trim();
            if (user == null)
            {
                Console.WriteLine("Type '<name>: <text>' with the name of a user.");
            }
            else if (text.StartsWith("/"))
            {
                RunCommand(user, text.Substring(1));
            }
            else
            {
                UseItem(user, text.Split(' '));
            }

            // This runs after every input line, valid or not, and the tests match the lines it
            // prints.
            foreach (User each in UserManager.Users)
            {
                Console.WriteLine(each.Name + ": " + each.XP + " skill points; skills " + string.Join(", ", each.Skillset.Skills.Select(s => s.Name + " " + s.Level))
                    + "; deeds " + string.Join(", ", each.GetAllProperty().Select(d => "[" + string.Join(", ", d.OwnedObjects) + "]"))
                    + "; inventory " + string.Join(", ", each.Inventory.Stacks.Select(s => s.Item.FriendlyName + " x" + s.Quantity)));
            }
        }
    }

    private static void AddUser(string name, bool isAdmin, bool loggedIn)
    {
        // Each skill's list holds running totals, so Mining is level 2 with 5 points spent and
        // Farming is level 2 with 7 points spent.
        User user = new User { Name = name, IsAdmin = isAdmin, LoggedIn = loggedIn, Inventory = new Inventory(6) };
        user.Skillset.Skills.Add(new Skill("Mining", 2, 5));
        user.Skillset.Skills.Add(new Skill("Farming", 3, 7));
        Deed deed = new Deed();
        deed.OwnedObjects.Add(new WorldObject { Name = "Chest" });
        deed.OwnedObjects.Add(new WorldObject { Name = "Workbench" });
        user.Deeds.Add(deed);
        user.Inventory.TryAddItem(new JDCoinItem());
        user.Inventory.TryAddItem(new JDGiftItem());
        UserManager.Users.Add(user);
    }

    private static void RunCommand(User user, string text)
    {
        // This splits only at the first space, so "resetskills Alice, true" gives "resetskills"
        // and "Alice, true".
        string[] words = text.Split(new[] { ' ' }, 2);
        // The method name is lowercased but the typed word is not, so "/ResetSkills" is reported
        // as unknown.
        MethodInfo method = typeof(Program).Assembly.GetTypes().Where(t => typeof(IChatCommandHandler).IsAssignableFrom(t)).SelectMany(t => t.GetMethods())
            .FirstOrDefault(m => m.Name.ToLower() == words[0] && m.IsDefined(typeof(ChatCommandAttribute)));
        if (method == null)
        {
            Console.WriteLine("Unknown command /" + words[0]);
            return;
        }

        ChatCommandAttribute command = method.GetCustomAttribute<ChatCommandAttribute>();
        if (command.AuthLevel == ChatAuthorizationLevel.Admin && !user.IsAdmin)
        {
            Console.WriteLine("/" + words[0] + " is for admins only.");
            return;
        }

        string[] args = words.Length > 1 ? words[1].Split(',') : new string[0];
        ParameterInfo[] parameters = method.GetParameters();
        try
        {
            // The first parameter always takes the calling user. A wrong argument count is thrown
            // as FormatException so that it reaches the help text below.
            if (args.Length != parameters.Length - 1)
            {
                throw new FormatException();
            }
            // ChangeType turns each trimmed string into its parameter's type, for example "true"
            // into a bool. A parse failure also prints the help text, but other exceptions are not
            // caught here.
            method.Invoke(null, new object[] { user }.Concat(args.Select((a, i) => Convert.ChangeType(a.Trim(), parameters[i + 1].ParameterType))).ToArray());
        }
        catch (FormatException)
        {
            Console.WriteLine("/" + words[0] + ": " + command.HelpText);
        }
    }

    private static void UseItem(User user, string[] words)
    {
        // The stack is matched by the class name in the last word. Split always returns at least
        // one word, so Last does not throw even before the format check.
        ItemStack stack = user.Inventory.Stacks.FirstOrDefault(s => s.Item.Type.Name == words.Last());
        if (words.Length != 2 || (words[0] != "use" && words[0] != "select"))
        {
            Console.WriteLine("Type use <ItemClass>, select <ItemClass> or /<command> <args>.");
        }
        else if (stack == null)
        {
            Console.WriteLine(user.Name + " has no " + words[1]);
        }
        else if (words[0] == "use")
        {
            stack.Item.OnUsed(new Player(user), stack);
        }
        else
        {
            stack.Item.OnSelected(new Player(user), stack);
        }
    }
}
