using System;

namespace Dralaza.Pos.Entities.Contracts
{
    /// <summary>
    /// A stored record with an id that validates itself before it is saved.
    /// </summary>
    public interface IEntity
    {
        Guid Id { get; set; }

        IEntity IsValid(bool close = false);
    }

    /// <summary>
    /// A record that can be switched on and off instead of being deleted.
    /// </summary>
    public interface IActivatableEntity : IEntity
    {
        bool Active { get; set; }
    }
}
