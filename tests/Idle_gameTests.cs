// Drives the game as the console host does: Program.CreateGame, Program.RunFrame, then the buttons.
// One class, since the stand-in's Time and Application are shared statics.
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds a fresh game, presses buttons, then runs a zero-second frame so that Update
/// writes the texts, which the assertions compare as exact strings. Large numbers show apostrophes
/// between thousands, and each price shows as "price - (n/u)". Time.deltaTime keeps the last
/// frame's seconds between tests. Once the overflow test sets quitRequested, it stays set.
/// </summary>
public class Idle_gameTests
{
    // Earns one click value: a frame longer than the 0.08 s click limit, then a click.
    static void Click(Idle_game game)
    {
        Program.RunFrame(game, 0.1f);
        game.WhenClick();
    }

    [Fact]
    public void Start_shows_the_starting_prices_and_a_zero_total()
    {
        var game = Program.CreateGame();
        Program.RunFrame(game, 0);

        Assert.Equal("1 - (1/u)", game.prixs[0].text);
        Assert.Equal("15 - (3/u)", game.prixs[3].text);
        Assert.Equal("794 - (3/u)", game.prixs[9].text);
        Assert.Equal("0", game.textTotal.text);
    }

    [Fact]
    public void Click_adds_the_click_value_only_after_the_click_limit()
    {
        var game = Program.CreateGame();
        Click(game);
        // No frame passes between this click and the last, so it comes inside the click limit and
        // the total stays at 1.
        game.WhenClick();
        Program.RunFrame(game, 0);

        Assert.Equal("1", game.textTotal.text);
    }

    [Fact]
    public void Buy_slot_0_doubles_the_click_value_and_squares_its_price_once_affordable()
    {
        var game = Program.CreateGame();
        // With a total of 0, the purchase does nothing, so the price and the click value stay at
        // 1.
        game.AddAutoMoney(0);
        Program.RunFrame(game, 0);
        Assert.Equal("1 - (1/u)", game.prixs[0].text);
        Assert.Equal("1", game.textPerClick.text);

        Click(game);
        // One click earns 1, which pays the price of 1. The total drops to 0, the click value
        // becomes 2 and the price shows 4.
        game.AddAutoMoney(0);
        Program.RunFrame(game, 0);
        Assert.Equal("4 - (4/u)", game.prixs[0].text);
        Assert.Equal("2", game.textPerClick.text);
        Assert.Equal("0", game.textTotal.text);
    }

    [Fact]
    public void Buy_slot_0_is_held_at_the_largest_int_price_once_its_square_would_pass_it()
    {
        var game = Program.CreateGame();
        // Each round earns one click and tries slot 0. The click value stops at 65'536 and the
        // price stops at int.MaxValue.
        for (int n = 0; n < 70000; n++)
        {
            Click(game);
            game.AddAutoMoney(0);
        }
        Program.RunFrame(game, 0);

        Assert.Equal("65'536", game.textPerClick.text);
        Assert.Equal("2'147'483'647 - (2'147'483'647/u)", game.prixs[0].text);
        Assert.Equal("463", game.textAddMultiplicateur.text);
    }

    [Fact]
    public void Buy_slot_9_adds_its_base_value_per_second_and_raises_its_price()
    {
        var game = Program.CreateGame();
        // 794 clicks earn exactly slot 9's starting price, so buying it leaves the total at 0.
        for (int i = 0; i < 794; i++)
            Click(game);
        game.AddAutoMoney(9);
        Program.RunFrame(game, 0);

        Assert.Equal("256", game.textTotalParSec.text);
        Assert.Equal("1'588 - (6/u)", game.prixs[9].text);
        Assert.Equal("0", game.textTotal.text);
    }

    [Fact]
    public void Income_is_added_on_the_frame_after_a_second_has_passed()
    {
        var game = Program.CreateGame();
        for (int i = 0; i < 4; i++)
            Click(game);
        game.AddAutoMoney(1);
        Program.RunFrame(game, 0.5f);
        Program.RunFrame(game, 0);
        Assert.Equal("0", game.textTotal.text);

        // These extra 0.2 s take the elapsed time past one second, and the next frame shows the
        // first income of 1.
        Program.RunFrame(game, 0.2f);
        Program.RunFrame(game, 0);
        Assert.Equal("1", game.textTotal.text);
    }

    [Fact]
    public void Restart_adds_the_bonus_to_the_multiplier_and_resets_the_game()
    {
        var game = Program.CreateGame();
        Program.RunFrame(game, 0);
        // The cap of 100000 rounds ends the loop if the bonus never reads 1, and the assertion
        // below then fails.
        for (int n = 0; n < 100000 && game.textAddMultiplicateur.text != "1"; n++)
        {
            game.WhenClick();
            for (int slot = 9; slot >= 0; slot--)
                game.AddAutoMoney(slot);
            Program.RunFrame(game, 0.1f);
        }
        Assert.Equal("1", game.textAddMultiplicateur.text);

        game.Restart();
        Program.RunFrame(game, 0);
        Assert.Equal("2", game.textMultiplicateur.text);
        Assert.Equal("0", game.textTotal.text);
        Assert.Equal("0", game.textTotalParSec.text);
        Assert.Equal("1 - (1/u)", game.prixs[0].text);
        Assert.Equal("794 - (3/u)", game.prixs[9].text);

        Click(game);
        Program.RunFrame(game, 0);
        // One click now earns 2, so the new multiplier of 2 scales the click value.
        Assert.Equal("2", game.textTotal.text);
    }

    [Fact]
    public void Overflow_guard_keeps_the_total_and_asks_to_quit()
    {
        var game = Program.CreateGame();
        typeof(Idle_game).GetField("montantTotal", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(game, int.MaxValue - 1);
        // Reaching int.MaxValue is refused: the total keeps its value and the game asks to quit.
        Click(game);
        Program.RunFrame(game, 0);

        Assert.Equal("2'147'483'646", game.textTotal.text);
        Assert.True(Application.quitRequested);
    }
}
