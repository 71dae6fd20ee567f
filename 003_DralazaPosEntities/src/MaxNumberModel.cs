/*
 * Wraps a single integer Number in its own object.
 */
namespace Dralaza.Pos.Entities
{
    public class MaxNumberModel
    {
        public int Number { get; set; }
    }
}
