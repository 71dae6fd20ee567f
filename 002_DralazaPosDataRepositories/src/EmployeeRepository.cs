/*
 * Reads an employee's login profile and the clocked-in staff, returns the POS configuration value,
 * and moves an employee's documents for the current sales day to a device. Three methods run
 * hand-written SQL through the context, while PosValue queries the configuration set directly.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories;

public class EmployeeRepository : GenericRepository<Employee>, IEmployeeRepository {
	public EmployeeRepository(PosDbContext context) : base(context) { }


	/// <summary>
	/// Builds one flat row from the employee, their role, and the configuration with its country,
	/// language, bank and VAT level. The configuration join condition is Id is not null, so every
	/// configuration row pairs with the employee. The left joins keep the employee row, with null
	/// configuration columns, when no configuration exists. Only active, non-deleted employees
	/// match, and null is returned when none does.
	/// </summary>
	public EmployeeData GetEmployeeData(Guid userId) {
		var sqlRaw = "select CFG.\"Id\", CFG.\"Name\" as \"ConfigName\", CFG.\"CountryId\", CFG.\"BusinessNumber\", CFG.\"FiscalNumber\", CFG.\"OrderTotalNonFical\", CFG.\"Address\", CFG.\"BankNr\", CFG.\"BankId\", B.\"Name\" as \"BankName\", CFG.\"Telephone\", CFG.\"ContactPerson\", CFG.\"FreePaymentWithFiscal\", CFG.\"DefaultVatId\", CFG.\"FiscalConfirmation\", CFG.\"DirectOrder\", CFG.\"FreeTable\", CFG.\"KitchenPrinter\", CFG.\"BankCard\", CFG.\"Delivery\", CFG.\"AdminClockin\", CFG.\"PrintOrderAfterPayment\", CFG.\"SplitOrder\", CFG.\"LogoutAfterOrdering\", CFG.\"BackToTablesAfterOrdering\", CFG.\"WaiterAccess\", CFG.\"AlwaysPrintOrder\", CFG.\"WaiterCanDelete\", CFG.\"ManagerHandouts\", CFG.\"HasMobilePos\", CFG.\"DeliveryDefault\", CFG.\"FreePayment\", CFG.\"ClientCard\", CFG.\"NotRestaurant\", CFG.\"AllowNegativeStock\", CFG.\"OrderTotalNonFiscalItemComment\", CFG.\"ActiveVouchers\", CFG.\"CloseSalesDayAutomatically\", CFG.\"ClosedTime\", CFG.\"ApproveDamages\", CFG.\"AdminConfirmAppClose\", CFG.\"LanguageId\", CFG.\"CodeAndMakers\", CFG.\"Damages\", CFG.\"LiveTicker\", CFG.\"LiveTickerMyOrders\", CFG.\"IncludeBankAmountHandouts\", CFG.\"DisableOrderComments\", CFG.\"LogoutAfterPayment\", CFG.\"BackToTablesAfterPayment\", CFG.\"FreePaymentConfirmation\", CFG.\"HasDisplays\", CFG.\"OnlyFiscal\", CFG.\"IsService\", CFG.\"ServiceClient\", CFG.\"DirectOnlyFiscal\", CFG.\"SearchClientCards\", CFG.\"EmployeeClocktimeProductSales\", CFG.\"GenericIdentifier\", CFG.\"GenericSpotId\", CFG.\"BaseUrl\", CFG.\"MacKey\", CFG.\"MacId\", CFG.\"ShowAllTableTotals\", CFG.\"OrderTotalNonFiscalOptional\", CFG.\"LiveTickerNoActions\", CFG.\"WaiterSelfHandouts\", CFG.\"CourseSpliters\", CFG.\"MobileHideTotal\", CFG.\"PriceList\", CFG.\"PrinterNameTicket\", R.\"Name\" as \"RoleName\", E.\"Name\" as \"EmployeeName\",  E.\"Id\" as \"EmployeeId\", E.\"FoodLimit\", E.\"CanCashOut\", E.\"FreeTablePermission\", E.\"EmployeeTablePlanId\", E.\"DuePaymentPermission\", E.\"DeleteOrderPermission\", E.\"ReservationsPermission\", E.\"LiveTickerAllOrders\", L.\"Code\" as \"LanguageCode\", C.\"CurrencySymbol\" as \"Currency\", C.\"Code\" as \"CountryCode\",V.\"Level\" as \"Vat\" from \"Employees\" E inner join \"AspNetUserRoles\" UR on UR.\"UserId\" = E.\"UserId\" inner join \"AspNetRoles\" R on R.\"Id\" =UR.\"RoleId\" left join \"PosConfiguations\" CFG on CFG.\"Id\" is not null left join \"Countries\" C on C.\"Id\"=CFG.\"CountryId\" left join \"Language\" L on L.\"Id\"=CFG.\"LanguageId\" left join \"Banks\" B on B.\"Id\" =CFG.\"BankId\" left join \"Vats\" V on V.\"Id\" =CFG.\"DefaultVatId\" where E.\"UserId\"='" + userId.ToString() + "'  AND E.\"Active\"=true AND E.\"Deleted\"=false ";
		// Several roles or configuration rows give several rows, and with no ORDER BY the database
		// decides which one comes first.
		return Context.EmployeeData.FromSqlRaw(sqlRaw).FirstOrDefault();
	}

	/// <summary>
	/// The sales day starts at 05:30 local time; returns true when at least one document row was
	/// updated.
	/// </summary>
	public bool TransferToThisDevice(Guid employeeId, String deviceId) {
		var todayStart5 = DateTime.Today.AddHours(5).AddMinutes(30);
		var yesterdayStart5 = DateTime.Today.AddDays(-1).Date.AddHours(5).AddMinutes(30);
		var dateCondition = "";
		// For example, at 14:00 the window is everything from today 05:30 on; at 03:00 the day has
		// not turned yet, so the window is yesterday 05:30 to today 05:30.
		if(DateTime.Now >= todayStart5) {
			dateCondition = " \"Date\">= '" + todayStart5.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
		} else {
			dateCondition = " \"Date\"<= '" + todayStart5.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND \"Date\">=  '" + yesterdayStart5.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
		}
		var query = "update \"Documents\" set \"DeviceId\" = {0} where \"SalesOrder_EmployeeId\"= '" + employeeId.ToString() + "' AND " + dateCondition;
		// deviceId is bound as parameter {0}, and a null is sent as an empty string rather than a
		// database null.
		return Context.Database.ExecuteSqlRaw(query, deviceId ?? "") > 0;
	}

	public List<ClockedinEmployee> GetClockedinEmployees() {
		// An employee counts as clocked in while a clock-time row with Status false exists; each
		// such row adds a result, so several open rows repeat the employee.
		var sqlRaw = "select E.\"Id\", E.\"Name\" from \"Employees\" E inner join \"EmployeeClockTimes\" EC on EC.\"EmployeeId\" = E.\"Id\" where E.\"Active\"=true AND E.\"Deleted\"=false AND EC.\"Status\"=false order by E.\"Name\" ";
		return Context.ClockedinEmployee.FromSqlRaw(sqlRaw).ToList();
	}

	public String PosValue() {
		// Takes whichever configuration row the database returns first, and gives null when the
		// table is empty.
		var posConfiguration = Context.PosConfiguations.FirstOrDefault();
		if(posConfiguration == null) return null;
		return posConfiguration.PosValue;
	}

}
