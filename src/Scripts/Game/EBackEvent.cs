// The project's back-event ids (written from its caller ClickBtnHK, which reads a saved value keyed by one).
public enum EBackEvent
{
    UpdateData,
}
