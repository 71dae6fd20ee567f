/*
 * Sales total for one category type, held as an integer code.
 */
namespace Dralaza.Pos.Entities;

public class DailyReportCategoryTypeSalesModel
{
   public double? Total { get; set; }
   public int CategoryType { get; set; }
}
