/// <summary>
/// Callback with one string; FileUtil hands reload handlers the table name.
/// </summary>
public delegate void CallBack_Void_S(string s);
