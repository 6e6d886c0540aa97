using System.Collections.Generic;

/// <summary>The answers a pay dialog gives its listener, in order.</summary>
public class PaymentAnswers : OnConfirmPaymentListener
{
    public readonly List<string> m_answers = new List<string>();

    public void OnConfirm()
    {
        m_answers.Add("confirm");
    }

    public void OnCancel()
    {
        m_answers.Add("cancel");
    }
}
