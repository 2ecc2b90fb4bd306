/*
 * Checks how the game reacts to server events in a freshly built scene, one per test, with each
 * event fed straight into the socket component by Send instead of through Main. The tests cover
 * the room code label, phase-to-screen switching, the shown card and its motion, the score, the
 * winner text with card removal, and the single GameManager.
 */
using SocketIO;
using TMPro;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every test gets its own Build.
    /// </summary>
    readonly GameManager manager = Program.Build();

    static void Send(string line) => GameObject.Find("SocketIO").GetComponent<SocketIOComponent>().Receive(line);

    [Fact]
    public void RoomCodeShowsConnectingUntilSetCode()
    {
        var label = GameObject.Find("RoomCode").GetComponent<TextMeshProUGUI>();
        // The first frame runs Start, after which the label should read Connecting...
        Program.Frame();
        Assert.Equal("Connecting...", label.text);
        Send("""set_code {"code":"WXYZ"}""");
        Program.Frame();
        Assert.Equal("WXYZ", label.text);
    }

    [Fact]
    public void PhasesSwitchScreensInOrder()
    {
        foreach (var phase in new[] { "add-name", "add-flavor", "make-cards", "evaluate", "game-over", "lobby" })
        {
            Send($$"""change_phase {"phase":"{{phase}}"}""");
            // Assert.Single also demands exactly one active screen; lobby comes last and must
            // leave game-over showing.
            Assert.Equal(phase == "lobby" ? "game-over" : phase, Assert.Single(Program.screens, s => s.activeSelf).name);
        }
    }

    [Fact]
    public void ShowCardCopiesThePrefabUnderTheHud()
    {
        Send("""show_card {"card":{"name":"Ada","flavor":"Counts"}}""");
        Send("""show_card {"card":{"name":"Bob","flavor":"Bakes"}}""");
        // ShownCard returns the first card in the scene list, so reading Bob means the first copy
        // no longer comes before the second.
        Program.Frame();
        var card = Program.ShownCard();
        Assert.Same(manager.HUD.transform, card.transform.parent);
        // The prefab's name stays null, so the text was set on the copy only.
        Assert.Equal(("Bob", "Bakes", null), (card.nameText.text, card.flavorText.text, manager.cardPrefab.nameText.text));
        Assert.Contains(card.artImage.sprite, manager.cardPrefab.portraits);
        var t = Time.time;
        // Time.time keeps growing across tests, so t is read after the frame. Replacing z with the
        // tilt lets one comparison check x = sin(4t)*2, y = cos(4t) and tilt = sin(2t)*5.
        Assert.Equal(new Vector3(Mathf.Sin(t * 4f) * 2, Mathf.Cos(t * 4f), Mathf.Sin(t * 2f) * 5), card.transform.localPosition with { z = card.transform.eulerAngles.z });
    }

    [Fact]
    public void EvaluatedShowsTheValueAsSent()
    {
        Send("""evaluated {"value":120}""");
        Assert.Equal("$120", manager.scoreText.text);
    }

    [Fact]
    public void WinnerShowsTheNameAndRemovesTheCard()
    {
        var before = GameObject.all.Count;
        Send("""winner {"name":"Ada"}""");
        // A winner with no card shown leaves the object count unchanged.
        Assert.Equal(("Winner: Ada!", before), (manager.winnerText.text, GameObject.all.Count));
        Send("""show_card {"card":{"name":"Ada","flavor":"Counts"}}""");
        Send("""winner {"name":"Bob"}""");
        Assert.Null(Program.ShownCard());
    }

    [Fact]
    public void SecondGameManagerDestroysItself()
    {
        // Instantiate calls Awake on the copy, which should take it out of the scene list and
        // leave the first manager as the instance.
        var second = Object.Instantiate(manager, null);
        Assert.DoesNotContain(second.gameObject, GameObject.all);
        Assert.Same(manager, GameManager.instance);
    }
}
