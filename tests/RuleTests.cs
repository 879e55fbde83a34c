/*
 * Checks the board's rules on tiny levels: OpenBoard saves each JSON as level 99 and opens it, and
 * Board() is compared as text. Rows run top first and include the empty column on each side, so a
 * 2-wide level has 4 characters per row: column 0 holding F, W, E from the bottom reads
 * ".E../.W../.F..".
 */
using Xunit;

/// <summary>The board's rules, on boards written for the test.</summary>
public class RuleTests : Player
{
    // Bottom row F F W, top row W W F; the right column swapped clears both rows at once. Swapping
    // the two bottom F blocks changes nothing but counts a move.
    const string OneMove = "{\"levelInfo\":{\"pack_id\":1,\"isTutorial\":false},\"size\":{\"x\":3,\"y\":2}," +
        "\"blocks\":[{\"x\":0,\"y\":0,\"type\":\"Fire\"},{\"x\":1,\"y\":0,\"type\":\"Fire\"},{\"x\":2,\"y\":0,\"type\":\"Water\"}," +
        "{\"x\":0,\"y\":1,\"type\":\"Water\"},{\"x\":1,\"y\":1,\"type\":\"Water\"},{\"x\":2,\"y\":1,\"type\":\"Fire\"}]," +
        "\"solutions\":[{\"x\":2,\"y\":1,\"direction\":\"down\"}]}";

    /// <summary>
    /// The single solution step gives each of these boards the moves readout "0/1".
    /// </summary>
    static string Level(string size, string blocks) =>
        "{\"levelInfo\":{\"pack_id\":2,\"isTutorial\":false},\"size\":" + size + ",\"blocks\":[" + blocks + "],\"solutions\":[{\"x\":0,\"y\":0,\"direction\":\"left\"}]}";

    [Fact]
    public void BlocksFallIntoEmptyCellsBelow()
    {
        OpenBoard(Level("{\"x\":2,\"y\":3}", "{\"x\":0,\"y\":0,\"type\":\"Fire\"},{\"x\":0,\"y\":1,\"type\":\"Water\"},{\"x\":0,\"y\":2,\"type\":\"Earth\"}"));
        Assert.Equal(".E../.W../.F..", Board());
        Swipe(0, 0, "right");
        Assert.Equal("..../.E../.WF.", Board());
        // After the first swipe this cell holds E; swiping it left puts it in the left padding
        // column, where it falls to the bottom.
        Swipe(0, 1, "left");
        Assert.Equal("..../..../EWF.", Board());
    }

    [Fact]
    public void ThreeOrMoreInARowOrAColumnVanish()
    {
        OpenBoard(Level("{\"x\":4,\"y\":2}", "{\"x\":0,\"y\":0,\"type\":\"Fire\"},{\"x\":1,\"y\":0,\"type\":\"Fire\"},{\"x\":2,\"y\":0,\"type\":\"Water\"},{\"x\":3,\"y\":0,\"type\":\"Fire\"},{\"x\":2,\"y\":1,\"type\":\"Fire\"}"));
        // Swapping the top F down makes the bottom row four F, which all vanish, and the W falls
        // into column 2.
        Swipe(2, 1, "down");
        Assert.Equal("....../...W..", Board());

        OpenBoard(Level("{\"x\":2,\"y\":3}", "{\"x\":0,\"y\":0,\"type\":\"Water\"},{\"x\":0,\"y\":1,\"type\":\"Water\"},{\"x\":0,\"y\":2,\"type\":\"Fire\"},{\"x\":1,\"y\":0,\"type\":\"Earth\"},{\"x\":1,\"y\":1,\"type\":\"Earth\"},{\"x\":1,\"y\":2,\"type\":\"Water\"}"));
        // Swapping F and W at the top makes column 0 three W, which vanish; column 1 keeps E, E,
        // F.
        Swipe(0, 2, "right");
        Assert.Equal("..F./..E./..E.", Board());
    }

    [Fact]
    public void RefusedSwipesChangeNothing()
    {
        OpenBoard(Level("{\"x\":2,\"y\":2}", "{\"x\":0,\"y\":0,\"type\":\"Fire\"},{\"x\":1,\"y\":0,\"type\":\"Water\"},{\"x\":1,\"y\":1,\"type\":\"Earth\"}"));
        var board = Board();
        Swipe(0, 1, "down");   // an empty cell
        Swipe(0, 0, "up");     // up into an empty cell
        Swipe(1, 0, "down");   // off the grid
        Assert.Equal(board, Board());
        Assert.Contains("Moves: \"0/1\"", Look());
    }

    [Fact]
    public void StarsAtOptimalOneMoreAndTwoMore()
    {
        OpenBoard(OneMove);
        // From 2 wasted moves down to none the expected stars rise 1, 2, 3, so the check holds
        // whether the save keeps the best or the latest; no restart follows the three-star win.
        foreach (var wasted in new[] { 2, 1, 0 })
        {
            for (int i = 0; i < wasted; i++) Swipe(0, 0, "right");
            Swipe(2, 1, "down");
            Assert.Equal(3 - wasted, Saved.GetStarsLevel(99));
            if (wasted > 0) Act("click WinRestart");
        }
    }

    [Fact]
    public void LoseAfterOptimalPlusTwoCountedOnceAndRestartResetsTheBoard()
    {
        OpenBoard(OneMove);
        var board = Board();
        Swipe(0, 0, "right");
        Swipe(0, 0, "right");
        Assert.DoesNotContain("LosePanel", Look());
        // The third wasted move is optimal plus two, and only then does the lose panel show.
        Swipe(0, 0, "right");
        Assert.Contains("LosePanel", Look());
        Assert.Equal(1, Saved.countLose);
        Act("click LoseRestart");
        Assert.Equal(board, Board());
        Assert.Contains("Moves: \"0/1\"", Look());
        for (int i = 0; i < 3; i++) Swipe(0, 0, "right");
        Assert.Equal(2, Saved.countLose);
    }
}
