/// <summary>
/// Told whether the player confirmed or cancelled a pay dialog.
/// </summary>
public interface OnConfirmPaymentListener
{
    void OnConfirm();
    void OnCancel();
}
