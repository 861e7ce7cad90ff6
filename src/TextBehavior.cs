/*
 * Plays a list of dialogue lines into a TextMeshPro field piece by piece. Enabling the object
 * starts the entry at _currentMessage. textRender splits that entry into words or characters,
 * waits its start delay, adds one piece per word delay, then moves on to the next entry, or hides
 * the object one second after the last. Text is appended, so earlier lines stay in the field until
 * OnDisable clears it and resets the index for the next enable.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

[System.Serializable]
public class messageFormat
{
    [TextArea]
    public string message;

    public TextBehavior.SpeakType stype;
    public float messagedelay;
    public float worddelay;
}

public class TextBehavior : MonoBehaviour
{
    public int _currentMessage = 0;
    public TextMeshProUGUI _messageField;
    public bool _isSpeaking;

    /// <summary>
    /// Needs at least one entry whenever the object is enabled, because spoke reads the current
    /// index without a check.
    /// </summary>
    public List<messageFormat> _messageList = new List<messageFormat>();

    public List<string> test = new List<string>();

    public enum SpeakType
    {
        WordByWord,
        StrByStr
    }

    private void OnEnable()
    {
        spoke();
    }

    private void OnDisable()
    {
        _messageField.text = "";
        _currentMessage = 0;
    }

    void spoke()
    {
        speak(_messageList[_currentMessage].messagedelay, _messageList[_currentMessage].message, _messageList[_currentMessage].stype, _messageList[_currentMessage].worddelay);
    }

    public void speak(float delay, string message, SpeakType type, float textDelay)
    {
        StartCoroutine(textRender(delay, message, type, textDelay));
    }

    IEnumerator textRender(float delay, string message, SpeakType type, float textDelay)
    {
        _isSpeaking = true;

        List<string> messagetext = new List<string>();

        switch (type)
        {
            case SpeakType.WordByWord:
                // Each word gets a trailing space; two spaces in a row give an extra entry that
                // adds only a space.
                string[] words = message.Split(new char[] { ' ' });

                foreach (string word in words)
                {
                    messagetext.Add(word + " ");
                }

                break;
            case SpeakType.StrByStr:
            default:
                messagetext = processMessage(message);

                break;
        }

        yield return new WaitForSeconds(delay);

        foreach (string t in messagetext)
        {
            _messageField.text += t;
            yield return new WaitForSeconds(textDelay);
        }

        _currentMessage++;
        _isSpeaking = false;
        if (_currentMessage < _messageList.Count)
        {
            spoke();
        }
        else
        {
            Invoke("hide", 1);
        }
    }

    void hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns one piece per character but keeps rich-text tags whole, so they appear all at once.
    /// For &lt;color=#FFFFFF&gt;WTF&lt;/color&gt; the pieces are &lt;color=#FFFFFF&gt;W, T and
    /// F&lt;/color&gt;: an opening tag takes the next visible character, and a closing tag joins
    /// the character before it. A tag followed directly by another tag is merged into the same
    /// piece.
    /// </summary>
    List<string> processMessage(string message)
    {
        List<string> msgList = new List<string>();

        for (int i = 0; i < message.Length; i++)
        {
            string piece = message[i].ToString();

            if (i + 1 < message.Length)
            {
                if (message[i] == '<' && message[i + 1] != '/')
                {
                    //first color tag
                    //<color=#FFFFFF>WTF</color>
                    //< is at position 0
                    //pos i/<
                    bool value = true;
                    while (value)
                    {
                        //pos i+1/l
                        if (message[i] == '>' && message[i + 1] != '<')
                        {
                            value = false;
                        }
                        i++;
                        piece += message[i].ToString();
                    }
                }
                if (i + 2 < message.Length && message[i + 1] == '<' && message[i + 2] == '/')
                {
                    bool value = true;
                    while (value)
                    {
                        i++;
                        //pos i+1/<
                        if (message[i] == '>' && (i + 1 >= message.Length || message[i + 1] != '<'))
                        {
                            value = false;
                        }
                        piece += message[i].ToString();
                    }
                }
            }
            msgList.Add(piece);
        }
        return msgList;
    }
}
