/*
 * Drives a sharing dialog with three states: NONE is hidden, MAIN shows the Facebook and Twitter
 * buttons, and TWITTER shows the login, PIN and post controls. Show resets the per-dialog shared
 * flags and enters MAIN. It then registers callbacks on the Sharing component: the caller's
 * delegates, then lambdas that set the shared flags, then the button refreshers, then a Twitter
 * callback that closes the dialog. Close steps back one state at a time. The Escape key does the
 * same while this canvas is the top window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Sharing))]
public class SharingUI : MonoBehaviour
{
    private const string PREFAB_NAME = "SharingUI";

    public enum SHARING_STATE
    {
        NONE = 0,
        MAIN,
        TWITTER
    }

    private const string LOGIN_BUTTON_TEXT = "Touch to login";
    private string loginButtonText
    {
        get { return XLocalization.Get(LOGIN_BUTTON_TEXT); }
    }

    //Windows
    public RectTransform sharingPanel;
    public RectTransform mainPanel;
    public RectTransform twitterPanel;

    //Components
    public Text messageText;    
    public Text fbText;
    public Text twitterText;
    public InputField twitterPinField;
    public Button loginButton;
    public Button FBButton;
    public Button TwitterButton;
    public Image FBCompleteImage;
    public Image TwitterCompleteImage;

    private Canvas canvas;

    private Sharing sharing;
    private bool FBShared = false;
    private bool TwitterShared = false;
    
    private float tScale;

    private static SharingUI instance = null;

    private string message = null;

    /// <summary>
    /// Reuses a SharingUI already in the scene. Otherwise it instantiates the "SharingUI" prefab
    /// from Resources and hides its panel, so the dialog stays invisible until Show is called.
    /// </summary>
    public static SharingUI Instance
    {
        get
        {
            if (instance == null)
            {
                var found = FindObjectOfType<SharingUI>();

                if (found != null)
                {
                    instance = found;
                }
                else
                {
                    var prefab = Resources.Load<SharingUI>(PREFAB_NAME);
                    instance = Instantiate(prefab);
                    instance.sharingPanel.transform.gameObject.SetActive(false);
                }
            }

            return instance;
        }
    }

    public SHARING_STATE STATE;

    #region Methods

    /// <summary>
    /// Only the panel that matches the state stays active, so NONE hides both. Entering MAIN
    /// repaints both buttons from the current shared flags.
    /// </summary>
    private void ChangeState(SHARING_STATE state)
    {
        this.STATE = state;

        mainPanel.transform.gameObject.SetActive(state == SHARING_STATE.MAIN);
        twitterPanel.transform.gameObject.SetActive(state == SHARING_STATE.TWITTER);
        
        switch (state)
        {
            case SHARING_STATE.MAIN:
                UpdateFBButton(null);
                UpdateTwitterButton(false);
                break;
            case SHARING_STATE.TWITTER:
                break;
        }        
    }

    #endregion

    private void Awake()
    {
        sharing = GetComponent<Sharing>();
        canvas = GetComponent<Canvas>();
    }

    void Start()
    {
        UpdateFBButton(null);
        UpdateTwitterButton(false);
    }
    
    void Update()
    {
        // While hidden, neither Escape nor the login label is processed.
        if (STATE == SHARING_STATE.NONE)
        {
            return;
        }

        if (UIManager.isTopWindow(canvas) && Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
        }

        // Rewritten every frame, so the label switches to the Twitter user name as soon as Sharing
        // reports a non-empty one.
        loginButton.GetComponentInChildren<Text>(true).text = Sharing.TwitterUserName.Length > 0 ? Sharing.TwitterUserName : loginButtonText;
    }

    private void UpdateFBButton(Facebook.Unity.IShareResult result)
    {        
        // The colour and tick follow FBShared alone, not the result argument, which lets Start and
        // ChangeState call this with null.
        if (FBShared)
        {
            FBButton.GetComponent<Image>().color = Color.grey;
            FBCompleteImage.enabled = true;
        }
        else
        {
            FBButton.GetComponent<Image>().color = Color.white;
            FBCompleteImage.enabled = false;
        }
    }

    private void UpdateTwitterButton(bool success)
    {
        if (TwitterShared)
        {
            TwitterButton.GetComponent<Image>().color = Color.grey;
            TwitterCompleteImage.enabled = true;
        }
        else
        {
            TwitterButton.GetComponent<Image>().color = Color.white;
            TwitterCompleteImage.enabled = false;
        }
    }

    /// <summary>
    /// The message argument is only the localized heading. postMessage is what FBButton_OnClick and
    /// TwitterPostButton later send.
    /// </summary>
    public void Show(string message = "", string FBMessage = "", string twitterMessage = "", string postMessage = "", Facebook.Unity.FacebookDelegate<Facebook.Unity.IShareResult> FBDelegate = null, Twitter.PostTweetCallback TwitterCallback = null)
    {
        UIManager.SetToFront(canvas);

        FBShared = false;
        TwitterShared = false;
        this.message = postMessage;
        
        sharingPanel.transform.gameObject.SetActive(true);
        ChangeState(SHARING_STATE.MAIN);

        // Clearing first keeps callbacks from an earlier Show from firing again. The refreshers
        // read FBShared and TwitterShared, so they only show a share if the flag lambdas have
        // already run.
        sharing.RemoveCallbacks();
        sharing.RegisterCallbacks(FBDelegate, TwitterCallback);
        sharing.RegisterCallbacks((result) => { FBShared = (!result.Cancelled && string.IsNullOrEmpty(result.Error)); }, (success) => { TwitterShared = success; });
        sharing.RegisterCallbacks(UpdateFBButton, UpdateTwitterButton);
        sharing.RegisterCallbacks(null, ((success) => { Close(); }));

        messageText.text = XLocalization.Get(message);
        fbText.text = XLocalization.Get(FBMessage);
        twitterText.text = XLocalization.Get(twitterMessage);

        AppInfo.Instance.Pause = true;
    }    

    public void ShowTwitterPanel()
    {
        if (!TwitterShared)
        {
            ChangeState(SHARING_STATE.TWITTER);
        }
    }

    public void Close()
    {
        // From TWITTER the dialog returns to MAIN and stays visible. From MAIN it is removed from
        // UIManager and hidden. From NONE it is only removed from UIManager.
        switch (STATE)
        {
            case SHARING_STATE.NONE:
            {
                UIManager.Remove(canvas);
            }
            break;
            case SHARING_STATE.MAIN:
            {
                ChangeState(SHARING_STATE.NONE);
                UIManager.Remove(canvas);
                sharingPanel.transform.gameObject.SetActive(false);
            }
            break;
            case SHARING_STATE.TWITTER:
            {
                ChangeState(SHARING_STATE.MAIN);
            }
            break;
        }
    }

    #region ButtonHandlers

    public void FBButton_OnClick()
    {
        // An already-shared Facebook post cannot be sent twice within one Show.
        if (!FBShared)
        {
            sharing.FBShare(message);
        }
    }

    public void TwitterLoginButton_OnClick()
    {
        sharing.TwitterGetRequestToken();
    }

    /// <summary>
    /// Sends the PIN typed by the user, which presumably follows the request-token step started by
    /// the login button.
    /// </summary>
    public void TwitterPinButton()
    {
        sharing.TwitterGetAccessToken(twitterPinField.text);
    }

    public void TwitterPostButton()
    {
        sharing.TwitterPostTweet(message);
    }    

    #endregion
}
