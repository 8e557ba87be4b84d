namespace ca.PriveRen.BraleRix.DataAccess
{
    // Named by the context; no code reads its members, and it is left out of the model.
    public partial class aspnet_WebEvent_Events
    {
    }
}
