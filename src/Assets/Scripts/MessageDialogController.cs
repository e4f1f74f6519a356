/*
 * Shows one shared modal message dialog and reports which button closed it. ShowInfoMessage and
 * ShowAlertMessage set the icon flag and start _Show. _Show waits for the screen assets to load,
 * configures the icon, text and buttons, and fades the panel in. Only after the fade does it mark
 * the dialog active. The button handlers act only while the dialog is active: each starts the
 * fade-out in Hide, fills one reused event-args object with the result and the context passed to
 * Show, and raises DialogDismissed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Communicates with the Message Dialog box and handles
/// any communications between the other game object and the message dialog box.
/// </summary>
public class MessageDialogController : MonoBehaviour
{
	#region Events
	
	public event EventHandler<MessageDialogEventArgs> DialogDismissed;
	#endregion

	#region Private properties
	private ScreenAssetManager _assetManager;
	private static MessageDialogController _sharedInstance;
	/// <summary>
	/// True only between the end of the fade-in and the start of the fade-out, so button presses
	/// during either fade are ignored.
	/// </summary>
	private bool _isActive;
	private TweenAlpha _tweenAlpha;	
	/// <summary>
	/// A single instance is reused for every dismissal, so a handler that keeps it sees its values
	/// overwritten by the next one.
	/// </summary>
	private MessageDialogEventArgs _messageDialogEventArgs;	
	private bool _isInfoMessage;
	private MessageDialogContext _context;
	#endregion

	#region Reference Game Objects
	public GameObject DialogBoxPanel;
	public UILabel Message;
	
	public GameObject OkButtonGameObject;
	public GameObject CancelButtonGameObject;
	public GameObject YesButtonGameObject;
	public GameObject NoButtonGameObject;
	
	public GameObject AlertIcon;
	public GameObject MessageIcon;
	
	/// <summary>
	/// Position used when Ok is the only button; the default position is used when Ok appears
	/// beside Cancel.
	/// </summary>
	private Vector3 _okButtonPosition = new Vector3(-21f, -140.5f, 0f);
	private Vector3 _okButtonDefaultPosition = new Vector3(38f , -140.5f, 0f);
	
	#endregion

	#region Public properties
	
	public bool IsVisible {
		get { return this._isActive; }
	}
	
	#endregion
	
	public static MessageDialogController GetSharedInstance()
	{
		// Falls back to a scene search when Awake has not yet set the instance.
		if (MessageDialogController._sharedInstance == null){
			MessageDialogController._sharedInstance = FindObjectOfType (typeof(MessageDialogController)) as MessageDialogController;
		}
		return MessageDialogController._sharedInstance;
	}
	
	
	public void ShowInfoMessage(string message, MessageDialogType messageType, MessageDialogContext context)
	{	
		// _Show reads this flag only after its asset load finishes, so it reflects the most recent
		// Show call at that moment.
		this._isInfoMessage = true;		
		StartCoroutine(this._Show(message, messageType, context));
	}
	
	public void ShowAlertMessage(string message, MessageDialogType messageType, MessageDialogContext context)
	{
		this._isInfoMessage = false;
		StartCoroutine(this._Show(message, messageType, context));
	}
	
	private IEnumerator _Show(string message, MessageDialogType messageType, MessageDialogContext context)
	{
		// Nothing is shown until the message box assets have loaded.
		yield return StartCoroutine(this._assetManager.LoadAssetsForScreen(UIScreen.MessageBox, 1));
		this._assetManager.LoadFont(ScreenFont.HelveticaLightYellow20);
		if (this._isInfoMessage)
		{
			AlertIcon.SetActive(false);
			MessageIcon.SetActive(true);
		} else {
			AlertIcon.SetActive(true);
			MessageIcon.SetActive(false);
		}
		// All four buttons are hidden first, so a dialog type not matched below shows no button
		// and cannot be dismissed by a press.
		YesButtonGameObject.SetActive(false);
		NoButtonGameObject.SetActive(false);
		OkButtonGameObject.SetActive(false);
		CancelButtonGameObject.SetActive(false);		
		Message.text = message;
		this._context = context;
		switch(messageType)
		{
		case MessageDialogType.OkCancel:
			this.OkButtonGameObject.transform.localPosition = this._okButtonDefaultPosition;
			this.OkButtonGameObject.SetActive(true);			
			this.CancelButtonGameObject.SetActive(true);
			break;
		case MessageDialogType.YesNo:
			YesButtonGameObject.SetActive(true);
			NoButtonGameObject.SetActive(true);
			break;
		case MessageDialogType.Ok:
			OkButtonGameObject.SetActive(true);
			OkButtonGameObject.transform.localPosition = this._okButtonPosition;
			break;		
		}		
		DialogBoxPanel.SetActive(true);
		this._tweenAlpha.PlayForward();
		// The dialog becomes clickable only after waiting the tween duration.
		yield return new WaitForSeconds(_tweenAlpha.duration);
		this._isActive = true;
	}
	
	public void Hide()
	{
		StartCoroutine (this._hide());		
	}
	
	private IEnumerator _hide()
	{		
		// _isActive is cleared before the first yield, so it is already false when StartCoroutine
		// returns to the button handler.
		this._isActive = false;			
		this._tweenAlpha.PlayReverse();
		yield return new WaitForSeconds(_tweenAlpha.duration);		
		DialogBoxPanel.SetActive(false);
		this._assetManager.UnLoadAssetsForScreen(UIScreen.MessageBox);			
		this._assetManager.UnLoadFont(ScreenFont.HelveticaLightYellow20);
	}		
	
	#region Unity Methods	
	void Awake()
	{
		MessageDialogController._sharedInstance = this;
	}
		
	void Start ()
	{	
		this._assetManager = ScreenAssetManager.GetSharedInstance();
		this._tweenAlpha = (TweenAlpha)DialogBoxPanel.GetComponent("TweenAlpha");
		UIPanel panel = (UIPanel)DialogBoxPanel.GetComponent("UIPanel");
		// The panel starts fully transparent, and the tween fades it in.
		panel.alpha = 0f;
		this._messageDialogEventArgs = new MessageDialogEventArgs();
	}
		
	void OnDestroy()
	{
		this._assetManager.UnLoadAssetsForScreen(UIScreen.MessageBox);		
		this._assetManager.UnLoadFont(ScreenFont.HelveticaLightYellow20);
	}
	#endregion
	
	#region Button Handler Methods
	
	public void OkButtonSelected()
	{		
		// Hide only starts the fade-out, so DialogDismissed listeners run while the panel is still
		// fading.
		if (this._isActive) 
		{		
			Hide();
			this._messageDialogEventArgs.DialogResult = MessageDialogResult.Ok;
			this._messageDialogEventArgs.Context = this._context;
			OnDialogDismissed(_messageDialogEventArgs);
			this._isActive = false;
		}
	}
	
	public void CancelButtonSelected()
	{		
		if (this._isActive) {
			Hide();
			this._messageDialogEventArgs.DialogResult = MessageDialogResult.Cancel;		
			this._messageDialogEventArgs.Context = this._context;
			OnDialogDismissed(this._messageDialogEventArgs);
			this._isActive = false;
		}
	}
	
	public void YesButtonSelected()
	{		
		if (this._isActive) {
			this.Hide();
			this._messageDialogEventArgs.DialogResult = MessageDialogResult.Yes;
			this._messageDialogEventArgs.Context = this._context;
			OnDialogDismissed(this._messageDialogEventArgs);
			this._isActive = false;
		}
	}
	
	public void NoButtonSelected()
	{		
		if (this._isActive) {
			this.Hide();
			this._messageDialogEventArgs.DialogResult = MessageDialogResult.No;
			this._messageDialogEventArgs.Context = this._context;
			OnDialogDismissed(this._messageDialogEventArgs);
			this._isActive = false;
		}
	}
	
	#endregion
	
	
	#region Events
	protected void OnDialogDismissed(MessageDialogEventArgs eventArgs)
	{
		if (this.DialogDismissed != null)
			this.DialogDismissed(this, eventArgs);			
	}
	#endregion
}

#region MessageDialogEventArgs
/// <summary>
/// Carries the button result and the context value given to the Show call, so a listener can tell
/// which dialog was dismissed.
/// </summary>
public class MessageDialogEventArgs : EventArgs
{
	private MessageDialogResult _dialogResult;
	private MessageDialogContext _context;
	
	public MessageDialogContext Context {
        get { return this._context; }
        set { this._context = value; }
    }
	
    public MessageDialogResult DialogResult {
        get { return this._dialogResult; }
        set { this._dialogResult = value; }
    }	
}
#endregion
