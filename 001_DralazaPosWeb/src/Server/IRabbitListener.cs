namespace Dralaza.Pos.Web.Server
{
    /// <summary>Answers the head office's requests that arrive on the device's broker queue.</summary>
    public interface IRabbitListener
    {
        bool Registered { get; set; }

        void Register();

        void Deregister();
    }
}
