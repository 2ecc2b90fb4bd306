/*
 * Builds a small scene of stub game objects wired the way GameManager expects, then runs it one
 * frame per line of standard input, where each non-empty line is a server event for the socket.
 * Build clears the shared static state, creates and links the objects, detaches the card prefab
 * from the scene list, calls Awake on every registered component and then raises sceneLoaded.
 * Frame advances the clock and calls Start once per component, then Update on every component of
 * an active object. Main prints the visible screens, room code, score, winner text and any shown
 * card after each frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SocketIO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Build never clears this set, but new components are new keys, so each component still gets
    /// Start exactly once.
    /// </summary>
    static readonly HashSet<Component> started = new();
    public static GameObject[] screens;

    static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();
    static Sprite[] Sprites(string kind) => new[] { new Sprite { name = kind + " 1" }, new Sprite { name = kind + " 2" } };

    public static GameManager Build()
    {
        // Resetting these statics lets Build run again, as every test does, without objects or
        // handlers left from an earlier build.
        GameObject.all.Clear();
        GameManager.instance = null;
        SceneManager.sceneLoaded = null;
        Add<SocketIOComponent>("SocketIO");
        Add<TextMeshProUGUI>("RoomCode").gameObject.AddComponent<RoomCodeText>();
        var manager = Add<GameManager>("GameManager");
        manager.scoreText = Add<TextMeshProUGUI>("Score");
        manager.winnerText = Add<TextMeshProUGUI>("Winner");
        manager.HUD = Add<Canvas>("HUD");
        // The names match the phase strings the tests send, and their order matches the six screen
        // fields assigned on the next line.
        var s = screens = new[] { "title", "add-name", "add-flavor", "make-cards", "evaluate", "game-over" }.Select(n => new GameObject(n)).ToArray();
        (manager.titleScreen, manager.nameScreen, manager.flavorScreen, manager.cardScreen, manager.evalauteScreen, manager.gameOverScreen) = (s[0], s[1], s[2], s[3], s[4], s[5]);
        // Only the title screen starts active.
        foreach (var screen in s.Skip(1))
            screen.SetActive(false);
        var card = manager.cardPrefab = Add<Card>("Card");
        var o = card.gameObject;
        // Taking the prefab out of the scene list keeps it out of Awake, Start, Update, Find and
        // ShownCard; only its Instantiate copies join the list.
        GameObject.all.Remove(o);
        (card.nameText, card.flavorText) = (o.AddComponent<TextMeshProUGUI>(), o.AddComponent<TextMeshProUGUI>());
        (card.artImage, card.frameImage) = (o.AddComponent<Image>(), o.AddComponent<Image>());
        (card.portraits, card.frames) = (Sprites("portrait"), Sprites("frame"));
        GameObject.all.ForEach(g => g.components.ForEach(c => c.Call("Awake")));
        // The delegate is invoked without a null check, so something must have subscribed to
        // sceneLoaded during Awake or this throws.
        SceneManager.sceneLoaded(new Scene(), LoadSceneMode.Single);
        return manager;
    }

    public static void Frame()
    {
        // Each frame adds 0.1, so after three frames the clock reads about 0.3.
        Time.time += 0.1f;
        // The list is a snapshot, so components added during Start or Update don't disturb these
        // loops, and inactive objects are skipped entirely.
        var live = GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components).ToList();
        // HashSet.Add returns true only the first time, so the filter picks components that have
        // not started yet.
        foreach (var c in live.Where(started.Add))
            c.Call("Start");
        foreach (var c in live)
            c.Call("Update");
    }

    /// <summary>
    /// The prefab is not in the scene list, so this yields the first Instantiate copy or null.
    /// </summary>
    public static Card ShownCard() => GameObject.all.Select(g => g.GetComponent<Card>()).FirstOrDefault(c => c != null);

    public static void Main()
    {
        var m = Build();
        var socket = GameObject.Find("SocketIO").GetComponent<SocketIOComponent>();
        var room = GameObject.Find("RoomCode").GetComponent<TextMeshProUGUI>();
        // The first pass uses an empty line, so one frame runs before any input; the loop ends
        // when ReadLine returns null at end of input.
        for (var line = ""; line != null; line = Console.ReadLine())
        {
            if (line != "")
                socket.Receive(line);
            Frame();
            Console.WriteLine($"screen: {string.Join(", ", screens.Where(g => g.activeSelf).Select(g => g.name))} | room: {room.text} | score: {m.scoreText.text} | {m.winnerText.text}");
            // A card line is printed only while a card copy exists.
            if (ShownCard() is Card c)
                Console.WriteLine($"card: {c.nameText.text} - {c.flavorText.text} | {c.artImage.sprite.name}, {c.frameImage.sprite.name} | at {c.transform.localPosition}, tilt {c.transform.eulerAngles.z}");
        }
    }
}
