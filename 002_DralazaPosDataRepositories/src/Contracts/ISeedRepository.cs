/*
 * Declares a single asynchronous Init used to seed data.
 */
using System.Threading.Tasks;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface ISeedRepository
    {
        Task Init();      
    }
}
