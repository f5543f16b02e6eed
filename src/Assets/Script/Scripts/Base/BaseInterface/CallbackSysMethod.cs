/// <summary>
/// Delegate taking a target object and an argument array, returning an object result.
/// </summary>
public delegate object CallbackSysMethod(object obj, object[] parameters);
