/*
 * Drives a chat panel: it binds a message-log view model to the session's messages, then adds
 * incoming and "typing" placeholder messages while scrolling and resizing the panel. Text comes
 * either from a touch-screen keyboard polled in Update or from a sliding template panel whose
 * buttons send "/t" plus a number, and emoticon taps send an emoticon tag. Every send goes through
 * SendMessage, which sends whatever the input mesh holds and then empties it. A Locker made in
 * OnEnable tracks writing, and ToggleWriteMessage tells the session user when writing begins and
 * ends.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President;
using President.Models;
using President.Models.Defs;
using President.ViewModels;
using President.Grid;
using President.Binders;

public class FriendMessageLog : MonoBehaviour
{
    /// <summary>
    /// Cap on typed characters: OnTextChange cuts longer keyboard text, so 120 typed characters
    /// become the first 100.
    /// </summary>
    private const int MAX_TEXTLENGTH = 100;
    [SerializeField]
    private TextMesh m_inputTextMesh;
    [SerializeField]
    protected GameObject m_trans;
    [SerializeField]
    protected BindingContext m_messageLog;
    [SerializeField]
    protected iTween.EaseType m_moveEaseType;
    [SerializeField]
    protected float m_moveSpeed;
    /// <summary>
    /// Awake sets a bare view model, and SetSession replaces it with one that has the icon and tab
    /// handlers attached.
    /// </summary>
    FriendMessageLogViewModel m_viewModel;

    public FriendMessageLogViewModel viewModel { get { return m_viewModel; } }

    [SerializeField] protected Scroller m_scroller;

    [SerializeField] protected GameObject m_chatTemplete;
    [SerializeField] protected BindingContext m_chatTemplateContext;
    ChatTemplateViewModel m_chatTemplateViewModel;
    /// <summary>
    /// True while the template panel is open or opening. Update uses it to close the panel on an
    /// outside tap, and _OnTemplate ignores buttons while it is false.
    /// </summary>
    bool isChatTemplateOpened = false;

    /// <summary>
    /// Non-null only while the on-screen keyboard is in use; HideKeyboard deactivates it and sets
    /// it back to null.
    /// </summary>
    TouchScreenKeyboard m_keyboard;

    protected void Awake()
    {
        // Gives the log an empty model so the binding has something before SetSession supplies
        // session messages.
        m_viewModel = new FriendMessageLogViewModel();
        m_messageLog.SetViewModel(m_viewModel);
    }

    #region chat template methods
    public ChatDef GetChat()
    {
        // Reads whichever template view model OnEnable or SetSession set last.
        return m_chatTemplateViewModel.template;
    }
    #endregion

    private Locker m_writingLock;

    UserModel m_writtenUser; // HACK: 입력 끝났을 때 다른 모델로 변경되어있기 때문에 미리 저장

    /// <summary>
    /// Passed to the Locker in OnEnable and reads isLocked to choose a notice. When writing ends it
    /// notifies only if the session user is still the one recorded at the start, so a user swapped
    /// in meanwhile gets no end notice.
    /// </summary>
    private void ToggleWriteMessage()
    {
        if (m_writingLock.isLocked)
        {
            m_writtenUser = Session.current.user;
            Session.current.user.NotifyBeginWriteMessage();
        }
        else
        {
            // HACK: isLocked를 handling해야하기 때문에 어쩔수 없다.
			if (m_writtenUser == Session.current.user)
                Session.current.user.NotifyEndWriteMessage();
        }
    }

    void OnEnable()
    {
        // A fresh Locker on every enable replaces any earlier one.
        m_writingLock = new Locker(ToggleWriteMessage);

        // OnEnter treats this prompt text the same as empty input.
        defaultMessage = GameString.GetString(Message.Common_msg.CHAT_REQUEST_INPUT);
        m_inputTextMesh.text = defaultMessage;

        // Starts with a non-multi template model until SetSession builds one from session.isMulti.
        m_chatTemplateViewModel = new ChatTemplateViewModel(false);
        m_chatTemplateContext.SetViewModel(m_chatTemplateViewModel);
    }

    void OnDisable()
    {
        // HideKeyboard also releases the writing lock, subject to its session checks.
        HideKeyboard();
    }

    public void SetSession(Session session)
    {
        m_chatTemplateViewModel = new ChatTemplateViewModel(session.isMulti);
        m_chatTemplateContext.SetViewModel(m_chatTemplateViewModel);

        // The team filter is chosen from Session.current rather than the session argument; in team
        // play only messages from the same user or team are kept.
        if (Session.current.isTeamMulti)
        {
			var chatMessages = session.chatMessages
				.Where(x => Session.current.user.IsSameUserOrTeam(x.user))
				.ToList();
			m_viewModel = new FriendMessageLogViewModel(chatMessages);
        }
        else
        {
            m_viewModel = new FriendMessageLogViewModel(session.chatMessages);
		}

        // The handlers are attached to the newly built view model on every call.
        m_viewModel.OnTapIcon += _OnTapIcon;
        m_viewModel.OnOpenTab += this.OnOpenTab;
        m_viewModel.OnCloseTab += this.OnCloseTab;

        m_messageLog.SetViewModel(m_viewModel);
    }

    void OnOpenTab()
    {
        // OnOpenTab returns the template to its resting position at y 0, while OnCloseTab forces
        // it hidden at -120; both act only in multiplayer areas with chat enabled.
        if ( Session.current.isMulti && Session.current.areaSetting.useChat )
        {
            CloseTemplate();
        }
    }

    void OnCloseTab()
    {
        if (Session.current.isMulti && Session.current.areaSetting.useChat)
        {
            CloseTemplate(true);
        }
    }

    void _OnTapIcon(object obj)
    {
        // The tapped icon's GameObject name becomes the sprite name, so an icon named "smile"
        // sends <emoticon name=smile/>.
        GameObject icon = (GameObject)obj;

        string spriteName = icon.name;
        m_inputTextMesh.SetText("<emoticon name=" + spriteName + "/>", string.Empty);
        // Sends at once, without OnEnter's empty-text check.
        this.SendMessage();

        this.StretchWindowSize();
    }

    public void OnChatInput()
    {
    }

    [SerializeField] tk2dSlicedSprite bg;
    [SerializeField] tk2dSlicedSprite inputButton;
    [SerializeField] tk2dUIMask upMask;
    [SerializeField] tk2dUIMask bottomMask;
    [SerializeField] BoxCollider scrollCollider;

    string defaultMessage;

    protected void Update()
    {
        // Each frame merges social data into the log and then clears placeholders.
        if (m_viewModel != null)
        {
            m_viewModel.Update(Session.current.social);
            m_viewModel.CleanUpPlaceholder();
        }

        // keyboard update
        if (m_keyboard != null)
        {
            // Mirrors the keyboard text into the mesh each frame. OnTextChange may call OnEnter,
            // which sets m_keyboard to null, so the null checks below are needed.
            if (m_keyboard.active == true)
            {
                OnTextChange(m_keyboard.text);
            }

            if (m_keyboard != null && m_keyboard.done == true)
            {
                OnEnter();
                // Returning here skips the template tap check for this frame.
                return;
            }

            if (m_keyboard != null && m_keyboard.wasCanceled == true)
            {
                HideKeyboard();
            }
        }

        // A new touch closes the template if its ray hits nothing, or hits something that is
        // neither a template button nor the input form.
        if (isChatTemplateOpened == true)
        {
            President.Touch[] touches = InputManager.Instance.GetTouches();
            if (touches.Length > 0)
            {
                President.Touch mouse = touches[0];
                if (mouse.phase == UnityEngine.TouchPhase.Began)
                {
                    var ray = President.Views.UICamera.Instance.mainCamera.camera.ScreenPointToRay(mouse.position.ToVector3());
                    RaycastHit hitInfo;
                    if (Physics.Raycast(ray, out hitInfo))
                    {
                        if (hitInfo.collider.tag != "ChatTemplateButton" &&
							hitInfo.collider.gameObject.name != "Input Form")
                        {
                            CloseTemplate();
                        }
                    }
                    else
                    {
                        CloseTemplate();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fits the panel to the GUI camera: the background gets the screen height in its own units
    /// minus 100, and the other parts are placed from half that height. With scale.y 1 and height
    /// 740, the background is 640 and half is 320. The button sits at 305, the upper mask at 245
    /// and the lower mask at -315, so the collider is centred at -35 with height 560.
    /// </summary>
    void StretchWindowSize()
    {
        tk2dCamera guiCamera = GameUI.Instance.GUICamera.GetComponent<tk2dCamera>();
        tk2dCameraSettings settings = guiCamera.CameraSettings;
        float settingOrthographicSize = settings.orthographicSize;


        bg.dimensions = new Vector2(bg.dimensions.x, guiCamera.ScreenExtents.height / bg.scale.y - 100);

        float inputButtonY = bg.dimensions.y * bg.scale.y / 2 - 15;
        inputButton.transform.localPosition = new Vector3(inputButton.transform.localPosition.x,
						inputButtonY, inputButton.transform.localPosition.z);

        float upMaskY = bg.dimensions.y * bg.scale.y / 2 - 75;
        upMask.transform.localPosition = new Vector3(upMask.transform.localPosition.x,
						upMaskY, upMask.transform.localPosition.z);

        float bottomMaskY = -(bg.dimensions.y * bg.scale.y / 2 - 5);
        bottomMask.transform.localPosition = new Vector3(bottomMask.transform.localPosition.x,
            bottomMaskY, bottomMask.transform.localPosition.z);

        scrollCollider.center = new Vector3(scrollCollider.center.x, (upMaskY - bottomMaskY) * 0.5f + bottomMaskY, scrollCollider.center.z);
        scrollCollider.size = new Vector3(scrollCollider.size.x, Mathf.Abs(upMaskY - bottomMaskY), scrollCollider.size.z);
    }

    #region protected method, UI callback

    protected void OnEnter()
    {
        // Empty input, or the untouched prompt, sends nothing; the prompt is restored and the
        // keyboard closed.
        if (string.IsNullOrEmpty(m_inputTextMesh.text) == true ||  m_inputTextMesh.text.Equals(defaultMessage) == true)
        {
            m_inputTextMesh.SetText(defaultMessage, string.Empty);
            HideKeyboard();
            return;
        }

        this.SendMessage();

        HideKeyboard();

        return;
    }

    void SendMessage()
    {
        // The text may be typed input, an emoticon tag or a template code.
        Session.current.user.SendMessageToFriend(m_inputTextMesh.text);
        m_inputTextMesh.SetText(string.Empty, string.Empty);
    }
    #endregion

    public void UpdateMessage(string pName, string message, bool self, Visitor visitor, bool system)
    {
        // Repositions before the near-end test (within 50) so the test sees the current content.
        // The log scrolls only if the view was already near that end.
        m_scroller.Reposition();
        bool isEndPos = m_scroller.IsPositionNearLast(50.0f);

        // Wraps the single message in a temporary FriendSocialModel so it goes through the same
        // Update path as the per-frame social refresh.
        FriendSocialModel friend = new FriendSocialModel();
        bool isSystemMsg = system;
        FriendMessageModel messageModel = new FriendMessageModel(pName, message, self, visitor, false, isSystemMsg);
        friend.messages.Insert(0, messageModel);

        m_viewModel.Update(friend);

        if (isEndPos && m_scroller.ObjectCount > 0)
        {
            this.MoveScrollToTop();
        }

        this.StretchWindowSize();
    }

    public void BeginWriteMessage(string pName, Visitor visitor)
    {
        // Unlike UpdateMessage's model, the fifth flag is true. The model is added with
        // AppendPlaceholder, and EndWriteMessage removes it by id.
        FriendMessageModel model = new FriendMessageModel(pName, "....", false, visitor, true, false);

        m_viewModel.AppendPlaceholder(model);

        this.StretchWindowSize();
    }

    public void EndWriteMessage(int id)
    {
        m_viewModel.RemovePlaceholder(id);

        this.StretchWindowSize();
    }

    public void Clear()
    {
        if (m_viewModel != null)
        {
            m_viewModel.Clear();
        }
    }

    private delegate float GetTargetPositionDelegate();

    /// <summary>
    /// Waits three frames, then tweens from the current y to the target clamped by
    /// ScrollPositionClamp, calling SetScroll by name on each update. Any running tween on this
    /// object is stopped first.
    /// </summary>
    private IEnumerator MoveScrollDelayed(GetTargetPositionDelegate func)
	{
		yield return null;
        yield return null;
        yield return null;

		float from = m_scroller.ScrollTarget.transform.localPosition.y;
		float to = m_scroller.ScrollPositionClamp(func(), 0.0f);
		
        iTween.Stop(base.gameObject);
        iTween.ValueTo(base.gameObject,
            iTween.Hash("from", from, "to", to, "onupdate", "SetScroll", "speed", m_moveSpeed, "easetype", m_moveEaseType)
            );
    }

    private void MoveScrollToTop()
    {
        base.StartCoroutine(MoveScrollDelayed(() =>
        {
            return 0.0f;
        }));
    }

    protected void SetScroll(float value)
    {
        m_scroller.ScrollTarget.transform.SetLocalY(value);
    }

    protected void OnInputMessage()
    {
        // Locks before either input path; CloseTemplate, OnKeyboardResult and HideKeyboard release
        // the lock.
        m_writingLock.TryLock();

        // Users whose birth.isOnlyTemplate is set get the template panel instead of free text.
        if (Session.current.user.birth.isOnlyTemplate)
        {
            OpenTemplate();
        }
        else
        {
            m_keyboard = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.Default, false, false, false, false);
        }    
    }

    void OnTextChange(string text)
    {
        if (MAX_TEXTLENGTH < text.Length)
		{
            text = text.Substring(0, MAX_TEXTLENGTH);
			// Writes the shortened text back into the keyboard so its contents stay within the
			// cap.
			m_keyboard.text = text;
        }

        // A newline counts as Enter: "hi" followed by a newline becomes "hi", and OnEnter then
        // sends it.
        bool endedByEnter = text.IndexOf(System.Environment.NewLine) >= 0;
        if (endedByEnter == true)
        {
            text = text.Replace(System.Environment.NewLine, string.Empty);
        }

        m_inputTextMesh.SetText(text, string.Empty);

        if (endedByEnter == true)
        {
            OnEnter();
        }
    }

    public static string ChatTextTrim(string text)
    {
		return text.Trim();
	}
	
    void OnKeyboardResult(Keyboard.RESULT result, string text)
    {
        // Trims the text and releases the lock first. Empty text restores the prompt, success
        // sends the text, and cancel clears it.
        text = ChatTextTrim(text);

        m_writingLock.TryUnlock();

        if (string.IsNullOrEmpty(text) == true)
        {
            m_inputTextMesh.SetText(GameString.GetString(Message.Common_msg.CHAT_REQUEST_INPUT), string.Empty);
            return;
        }

        if (result == Keyboard.RESULT.SUCCESS)
        {
            m_inputTextMesh.SetText(text, string.Empty);
            this.SendMessage();
        }
        else if (result == Keyboard.RESULT.CANCELED)
        {
            m_inputTextMesh.SetText(string.Empty, string.Empty);
        }
    }

    #region

    void OpenTemplate()
    {
        // open template
        float y = 54.2f * ((m_chatTemplateViewModel.GetNumTemplates() + 2) / 3) + 32;

        // When already open, the call returns without restarting the tween.
        if (isChatTemplateOpened == true)
            return;

        isChatTemplateOpened = true;
        iTween.Stop(m_chatTemplete);
        iTween.MoveTo(m_chatTemplete, iTween.Hash("y", y,
                                 "time", 0.25f,
                           "islocal", true,
                          "easetype", iTween.EaseType.easeOutQuad));
    }

    void CloseTemplate(bool forceHide = false)
    {
        // In a rival city the panel is neither moved nor unlocked here.
        if ( Session.current.isRivalCity ) 
            return;
        bool isMultiChatMode = Session.current.isMulti && Session.current.areaSetting.useChat && !forceHide ;

        m_writingLock.TryUnlock();
        isChatTemplateOpened = false;
        iTween.Stop(m_chatTemplete);
        
        // In multiplayer chat mode the panel rests at 0; otherwise, or when forced, it slides to
        // -120.
        float y = isMultiChatMode ? 0.0f : -120.0f;
        iTween.MoveTo(m_chatTemplete, iTween.Hash("y", y,
                                   "time", 0.25f,
                                   "islocal", true,
                                  "easetype", iTween.EaseType.easeInQuad));
    }

    void OnTemplate(Button button)
    {
        int num = 0;
        // The button's name is parsed as the template number, and a non-numeric name gives 0.
        int.TryParse(button.name, out num);

        this._OnTemplate(num);
    }

    private void _OnTemplate(int num)
    {
        if (isChatTemplateOpened == false)
            return;

		// Button "3", for example, sends "/t3".
		m_inputTextMesh.SetText("/t" + num, string.Empty);
        this.SendMessage();

        CloseTemplate();
    }

    void OnKnob()
    {
        // The knob toggles the panel only in multiplayer areas with chat enabled.
        if (!Session.current.isMulti || !Session.current.areaSetting.useChat)
            return;

        if (isChatTemplateOpened == true)
        {
            CloseTemplate();
        }
        else
        {
            OpenTemplate();
        }
    }

    #endregion

    private void HideKeyboard()
    {
        if (m_keyboard != null)
        {
            m_keyboard.active = false;
            m_keyboard = null;
        }

        // The unlock is skipped while rebooting, when there is no session or user, or in a rival
        // city.
        if ( !President.App.Main.rebooting && Session.current != null && Session.current.user != null && !Session.current.isRivalCity)
            m_writingLock.TryUnlock();
    }
}
