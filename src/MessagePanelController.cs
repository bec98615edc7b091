/*
 * The message panel, in every scene: a message with a title that its OK button closes, and a
 * blocker over the screen while the game waits for an answer.
 */
using UnityEngine;

public class MessagePanelController : MonoBehaviour
{
    public UIWidget messageWidget;
    public UILabel titleLabel;
    public UILabel textLabel;
    public GameObject blocker;

    private static MessagePanelController instance;

    public static MessagePanelController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<MessagePanelController>();
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    private void Awake()
    {
        instance = this;
        messageWidget.gameObject.SetActive(false);
        blocker.SetActive(false);
    }

    public void ShowMessege(string title, string text)
    {
        SoundManager.PlayPopupSound();
        titleLabel.text = title;
        textLabel.text = text;
        messageWidget.gameObject.SetActive(true);
    }

    /// <summary>
    /// The OK button's handler.
    /// </summary>
    public void CloseMessage()
    {
        SoundManager.PlayButtonTapSound();
        messageWidget.gameObject.SetActive(false);
    }

    public void ActiveBlocker(bool active)
    {
        blocker.SetActive(active);
    }

    public void DeactiveBlocker()
    {
        blocker.SetActive(false);
    }
}
