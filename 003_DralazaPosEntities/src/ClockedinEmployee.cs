/*
 * Pairs an employee Id with a Name for clocked-in listings.
 */
namespace Dralaza.Pos.Entities;

public class ClockedinEmployee
{
    public Guid Id { get; set; }
    public string Name { get; set; }
}
