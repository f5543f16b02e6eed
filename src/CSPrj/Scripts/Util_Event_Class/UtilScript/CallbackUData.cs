/// <summary>
/// Pairs a CallbackU with the arguments given at construction, and Invoke passes that same array on
/// every call.
/// </summary>
public class CallbackUData
{
    public CallbackU mCallback;
    public object[] mParams;

    public CallbackUData(CallbackU callback, params object[] param)
    {
        mCallback = callback;
        mParams = param;
    }

    public void Invoke()
    {
        mCallback.Invoke(mParams);
    }
}
