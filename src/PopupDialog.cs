/*
 * Shows either a one-button message dialog or a two-button option dialog in the same popup by
 * activating msgDialog or optDialog. The option dialog stores success and fail callbacks that OK
 * and Cancel run at most once before closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupDialog : sPopup
{
    [SerializeField]
    [Header( "General" )]
    private Text header;
    [SerializeField]
    private Text content;

    [SerializeField]
    [Header( "Message Dialog" )]
    private GameObject msgDialog;
    [SerializeField]
    private Text msgDialogBtnText;
    /// <summary>
    /// Used when buttonText is null; an empty string is shown as given.
    /// </summary>
    private string msgDialogBtnTextDefault = "OK";

    [SerializeField]
    [Header( "OptionDialog" )]
    private GameObject optDialog;
    [SerializeField]
    private Text optDialogBtnTextOk;
    [SerializeField]
    private Text optDialogBtnTextCancel;

    private OnAction optDialogActionSuccess;
    private OnAction optDialogActionFail;

    /// <summary>
    /// Does not clear callbacks stored by an earlier option dialog.
    /// </summary>
    public void ShowMessageDialog(string header, string content, string buttonText = null)
    {
        msgDialog.SetActive( true );
        optDialog.SetActive( false );

        this.header.text = header;
        this.content.text = content;

        msgDialogBtnText.text = (buttonText == null) ? msgDialogBtnTextDefault : buttonText;
    }

    public void ShowOptionDialog(string header, string content, string optDialogSuccessContent, string optDialogFailContent, OnAction onSuccess, OnAction onFail = null)
    {
        this.header.text = header;
        this.content.text = content;

        msgDialog.SetActive( false );
        optDialog.SetActive( true );

        optDialogBtnTextOk.text = optDialogSuccessContent;
        optDialogBtnTextCancel.text = optDialogFailContent;

        optDialogActionSuccess = onSuccess;
        optDialogActionFail = onFail;
    }

    public void OptDialog_OK()
    {
        if (optDialogActionSuccess != null)
        {
            optDialogActionSuccess();
            // Only the callback that ran is cleared, preventing a repeat call; with onFail left at
            // its default null, Cancel just closes.
            optDialogActionSuccess = null;
        }

        Close();
    }

    public void OptDialog_Cancel()
    {
        if (optDialogActionFail != null)
        {
            optDialogActionFail();
            optDialogActionFail = null;
        }

        Close();
    }
}
