/*
 * A table plan summary: id, name, count of free tables and an optional auto-order flag.
 */
namespace Dralaza.Pos.Entities
{
    public class ReservationTablePlans
    {
        #region Properties
        public Guid TablePlanId { get; set; }
        public string TablePlanName { get; set; }
        public int FreeTablesNumber { get; set; }
        public bool? AutoOrder { get; set; }
        #endregion
    }
}
