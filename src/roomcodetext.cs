/*
 * Shows the room code from GameManager every frame, or Connecting... until SetCode has stored one.
 */
using UnityEngine;
using TMPro;

public class RoomCodeText : MonoBehaviour
{
    public TextMeshProUGUI text;
    void Awake()
    {
        text = GetComponent<TextMeshProUGUI>();
    }
    // Update is called once per frame
    void Update()
    {
        // GameManager.instance must already exist here.
        if(GameManager.instance.roomName == "")
        {
            text.text = "Connecting...";
        }
        else
        {
            text.text = GameManager.instance.roomName;
        }
    }
}
