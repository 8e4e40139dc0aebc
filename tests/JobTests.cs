/*
 * Each test feeds typed chat lines to Program.Main through a replaced console and then checks the
 * printed lines: messages to a user, which look like "[name] text", and the status line that Main
 * prints for each user after every input line. Main clears the users and builds them again on
 * every call, so each test starts from the same three users.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

// Every test runs the start with typed lines; they share one class so that no two use the console at once.
public class JobTests
{
    private static string[] Run(params string[] lines)
    {
        StringWriter output = new StringWriter();
        // Main reads until ReadLine returns null, which the StringReader does after the last line,
        // so each run ends without further input.
        Console.SetIn(new StringReader(string.Join("\n", lines)));
        Console.SetOut(output);
        Program.Main();
        return output.ToString().Split('\n');
    }

    [Fact]
    public void CoinUsedOrSelectedGivesFiveSkillPoints()
    {
        string[] output = Run("Alice: use JDCoinItem", "Bob: select JDCoinItem");
        Assert.Contains("[Alice] Your feel more experienced.", output);
        Assert.Contains("[Bob] Your feel more experienced.", output);
        // The coin has been used up, so only the gift is left, and both skills stay at their
        // starting level of 2.
        Assert.Contains("Alice: 5 skill points; skills Mining 2, Farming 2; deeds [Chest, Workbench]; inventory JDGiftItem x1", output);
        Assert.Contains("Bob: 5 skill points; skills Mining 2, Farming 2; deeds [Chest, Workbench]; inventory JDGiftItem x1", output);
    }

    [Fact]
    public void GiftHandsOutTwoToSixItems()
    {
        string[] output = Run("Bob: use JDGiftItem");
        int coins = output.Count(l => l == "[Bob] JDCoinItem added!");
        int gifts = output.Count(l => l == "[Bob] JDGiftItem added!");
        Assert.InRange(coins + gifts, 2, 6);
        // The gift that was used is gone, so handing out 3 coins and 1 gift gives "JDCoinItem x4,
        // JDGiftItem x1"; if no gift is handed out, the gift part is missing.
        Assert.EndsWith("inventory JDCoinItem x" + (1 + coins) + (gifts > 0 ? ", JDGiftItem x" + gifts : ""), output.Last(l => l.StartsWith("Bob:")));
    }

    [Fact]
    public void GiftNeverHandsOutSkillItems()
    {
        // Alice starts with one gift, so the later lines can only use a gift if earlier gifts
        // handed out more gifts.
        string[] output = Run(Enumerable.Repeat("Alice: use JDGiftItem", 30).ToArray());
        Assert.DoesNotContain(output, l => l.Contains("SkillBookItem"));
        Assert.All(output.Where(l => l.EndsWith("removed!")), l => Assert.Equal("[Alice] Skill Books removed!", l));
    }

    [Fact]
    public void ResetSkillsWithRefundGivesSpentPointsBack()
    {
        string[] output = Run("Admin: /resetskills Alice, true");
        // 12 is 5 + 7, the last running totals that AddUser gives to Mining and Farming.
        Assert.Contains("[Alice] Admin removed all your skills! Refund: 12", output);
        Assert.Contains(output, l => l.StartsWith("Alice: 12 skill points; skills Mining 0, Farming 0;"));
    }

    [Fact]
    public void ResetSkillsWithoutRefundOfflineOrUnknown()
    {
        string[] output = Run("Admin: /resetskills Bob, false", "Admin: /resetskills Nobody, true");
        Assert.Contains(output, l => l.StartsWith("Bob: 0 skill points; skills Mining 0, Farming 0;"));
        // Bob is not logged in, so no message addressed to him may appear.
        Assert.DoesNotContain(output, l => l.StartsWith("[Bob]"));
        Assert.Contains("[Admin] 'Nobody' not found!", output);
    }

    [Fact]
    public void UnclaimAllReleasesEveryObjectOfTheDeeds()
    {
        string[] output = Run("Admin: /unclaimall Bob", "Admin: /unclaimall Nobody");
        Assert.Contains(output, l => l.StartsWith("Bob:") && l.Contains("deeds [];"));
        Assert.Contains("[Admin] 'Nobody' not found!", output);
    }
}
