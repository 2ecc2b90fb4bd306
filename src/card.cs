/*
 * Animates a card: Start picks a random portrait and frame sprite, and Update makes the card sway
 * and circle around its local origin.
 */
using UnityEngine;
using TMPro;

public class CardData {
    public string name;
    public string flavor;
    public Sprite art;
    public UnityEngine.UI.Image frame;
}

public class Card : MonoBehaviour
{
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI flavorText;
    public UnityEngine.UI.Image artImage;
    public UnityEngine.UI.Image frameImage;
    public Sprite[] frames;
    public Sprite[] portraits;

    public CardData card;

    // Start is called before the first frame update
    void Start()
    {
        // Range with int arguments excludes the maximum, so the index is always in range, but both
        // arrays need at least one sprite.
        artImage.sprite = portraits[UnityEngine.Random.Range(0, portraits.Length)];
        frameImage.sprite = frames[UnityEngine.Random.Range(0, frames.Length)];
    }

    // Update is called once per frame
    void Update()
    {
        transform.eulerAngles = new Vector3(0, 0, Mathf.Sin(Time.time*2f)*5);
        // This overwrites the position every frame, tracing an ellipse of radius 2 in x and 1 in y
        // about every 1.57 seconds.
        transform.localPosition = new Vector3(Mathf.Sin(Time.time*4f)*2, Mathf.Cos(Time.time*4f)*1, 0);
    }
}
