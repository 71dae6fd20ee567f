namespace Dralaza.Pos.Entities;

/// <summary>
/// An employee's total, expenses and budget.
/// </summary>
public class EmplooyeExpensesModel
{
    public double totalAmount { get; set; }
    public double expensesAmount { get; set;}
    public double budgetAmount { get; set; }
}
