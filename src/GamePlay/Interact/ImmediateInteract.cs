/*
 * Starts its interaction right after base initialization, with no trigger needed.
 */
namespace MainApp.Script.Interact
{
    public class ImmediateInteract : InteractBase
    {
        public override void Initialize(object data)
        {
            base.Initialize(data);
            StartInteract();
        }
    }
}
