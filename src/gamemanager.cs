/*
 * Keeps one persistent manager that turns Socket.IO server events into UI changes. After each
 * scene load it binds five handlers that store the room code, swap screens per phase, spawn the
 * shown card, and set score and winner text. ShowCard and Winner share activeCard, so only the
 * latest card stays, and RoomCodeText reads roomName through the static instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using SocketIO;

public class GameManager : MonoBehaviour
{
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI winnerText;
    SocketIOComponent socket;
    public Canvas HUD;
    public Card cardPrefab;

    const string characters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
    public static GameManager instance;
    public string roomName = "";
    public string state = "title";
    public GameObject titleScreen;
    public GameObject nameScreen;
    public GameObject flavorScreen;
    public GameObject cardScreen;
    public GameObject evalauteScreen;
    public GameObject gameOverScreen;

    void Awake()
    {
        // The first instance claims the singleton and subscribes to sceneLoaded once, and later
        // copies destroy themselves, so the handlers are never bound twice.
        if(instance == null)
        {
            instance = this;
            SceneManager.sceneLoaded += OnSceneLoaded;
            DontDestroyOnLoad(gameObject);
        }
        else if(instance != this)
        {
            Destroy(gameObject);
        }
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Debug.Log("loaded!!!!!");
        // This runs after every scene load, so each loaded scene needs an object named SocketIO
        // with this component, or the call throws.
        socket = GameObject.Find("SocketIO").GetComponent<SocketIOComponent>();
        socket.On("set_code", SetCode);
        socket.On("change_phase", ChangePhase);
        socket.On("show_card", ShowCard);
        socket.On("evaluated", Evaluated);
        socket.On("winner", Winner);
    }

    GameObject activeCard;
    public void Winner(SocketIOEvent e){
        winnerText.text = "Winner: " + e.data["name"].str + "!";
        if(activeCard != null)
            Destroy(activeCard);
    }

    public void Evaluated(SocketIOEvent e)
    {
        // This uses the JSON node's string form rather than .str, so a numeric value of 120 shows
        // as $120.
        scoreText.text = "$" + e.data["value"]; 
    }

    public void SetCode(SocketIOEvent e)
    {
        roomName = e.data["code"].str;
        Debug.Log("Registered to " + roomName);
    }
    public void ChangePhase(SocketIOEvent e)
    {
        state = e.data["phase"].str;
        Debug.Log("Changing state to " + state);
        // Each case hides only the previous phase's screen, so phases must arrive in this order;
        // an unknown phase updates state but changes no screen.
        switch(state)
        {
            case "title":
                titleScreen.SetActive(true);
                break;
            case "add-name":
                titleScreen.SetActive(false);
                nameScreen.SetActive(true);
                break;
            case "add-flavor":
                nameScreen.SetActive(false);
                flavorScreen.SetActive(true);
                break;
            case "make-cards":
                flavorScreen.SetActive(false);
                cardScreen.SetActive(true);
                break;
            case "evaluate":
                cardScreen.SetActive(false);
                evalauteScreen.SetActive(true);
                break;
            case "game-over":
                evalauteScreen.SetActive(false);
                gameOverScreen.SetActive(true);
                break;
        }
        Debug.Log("Changed state to " + state);
    }

    public void ShowCard(SocketIOEvent e)
    {
        if(activeCard != null)
            Destroy(activeCard);
        
        Debug.Log("Showing Card: " + e.data["card"]["name"] + " - " + e.data["card"]["flavor"]);
        // The card is parented to the HUD canvas, so its animated local position is relative to
        // the canvas, and its own Start then picks its art and frame.
        Card c = Instantiate(cardPrefab, HUD.transform);
        activeCard = c.gameObject;
        c.nameText.text = e.data["card"]["name"].str;
        c.flavorText.text = e.data["card"]["flavor"].str;
        Debug.Log("test");
    }
}
