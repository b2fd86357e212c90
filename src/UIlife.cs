/*
 * Writes "Life:" followed by the shared life count to this object's Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIlife : Unit
{

    Text text;
    void Start()
    {
        text = GetComponent<Text>();
    }

    void Update()
    {
        TextUpdate();
    }

    void TextUpdate()
    {
        text.text = "Life:" + Data.live.ToString();
    }
}
