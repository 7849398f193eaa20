/*
 * A yes/no popup. setObjectActive(true) clears both flags before showing it. confirm and cancel
 * each set buttonPressed and hide the popup, and only confirm sets isConfirmed. So once
 * buttonPressed is true, isConfirmed tells which button was pressed.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// A popup with a header, a description and two buttons.
/// </summary>
public class CheckMenu : MonoBehaviour
{
    public TextMeshProUGUI header;
    public TextMeshProUGUI description;
    public bool buttonPressed;
    public bool isConfirmed;

    public void setHeader(string text)
    {
        header.SetText(text);
    }

    public void setDescription(string text)
    {
        description.SetText(text);
    }

    public void setObjectActive(bool active)
    {
        if (active)
        {
            buttonPressed = false;
            isConfirmed = false;
        }
        gameObject.SetActive(active);
    }

    public void confirm()
    {
        buttonPressed = true;
        isConfirmed = true;
        gameObject.SetActive(false);
    }

    public void cancel()
    {
        buttonPressed = true;
        gameObject.SetActive(false);
    }
}
