/// <summary>
/// Callback delegate taking any number of object arguments; called with none, it receives an empty
/// array.
/// </summary>
public delegate void CallbackU(params object[] param);
