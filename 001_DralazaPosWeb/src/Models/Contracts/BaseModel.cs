namespace Dralaza.Pos.Web.Models.Contracts
{
    /// <summary>
    /// A view model that checks its own fields; a model with no rules is valid as it stands.
    /// </summary>
    public abstract class BaseModel
    {
        public virtual BaseModel IsValid(bool close = false) => this;
    }
}
