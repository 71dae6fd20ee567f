/*
 * Pairs a staff order total with a nullable food limit.
 */
namespace Dralaza.Pos.Entities
{
    public class StaffOrderLimitModel
    {
        public double? Total { get; set; }
        public double? FoodLimit { get; set; }
    }
}
