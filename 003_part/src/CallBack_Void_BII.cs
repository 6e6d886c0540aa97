/// <summary>
/// Callback taking one bool and two ints, returning nothing.
/// </summary>
public delegate void CallBack_Void_BII(bool b, int i1, int i2);
