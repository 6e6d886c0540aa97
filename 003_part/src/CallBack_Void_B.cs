/// <summary>
/// Callback with one bool; the shown callers pass whether something was paid or taken.
/// </summary>
public delegate void CallBack_Void_B(bool b);
