namespace WELTADOR.Common.Communication
{
    /// <summary>
    /// Ein über Remoting erreichbarer Dienst.
    /// </summary>
    public interface ICommunicationBase
    {
        bool IsAlive();
    }
}
