/*
 * Serves employee shift (clock-in) records and the money totals tied to them, mostly by building
 * raw SQL strings and mapping the rows onto read models through the inherited Context. Clock-in
 * and clock-out work goes through Create and StaffEmployeeClockout, and the remaining methods only
 * read. Reports for a day share one rule: a business day runs from 05:30 to 05:30 the next day,
 * and when the requested day is today the window is left open at its upper end. The injected
 * PosConfig is the shared state, and it decides the integration filter, the country-specific
 * fiscal calls and the localized error text.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Data.Repositories
{
    /// <summary>
    /// Adds shift-specific queries and a guarded Create to the generic entity repository, and uses
    /// the base class's Context for every query.
    /// </summary>
    public class EmployeeClockTimeRepository : GenericRepository<EmployeeClockTime>, IEmployeeClockTimeRepository
    {
        #region Private fields

        /// <summary>
        /// Holds the configuration read on each call: IntegrationEnabled, CountryCode, Localizator
        /// with LanguageCode, and the version and writeLogs values passed to the fiscal API
        /// singletons.
        /// </summary>
        readonly PosConfig _posConfig;

        #endregion

        #region Constructor

        /// <summary>
        /// The context goes to the generic base, which exposes it as Context. The configuration is
        /// kept here and is not read until a method runs.
        /// </summary>
        public EmployeeClockTimeRepository(PosDbContext context, PosConfig posConfig) : base(context)
        {
            _posConfig = posConfig;
        }

        #endregion

        /// <summary>
        /// Returns every clock-in whose Status is false, each with totals computed per row by
        /// correlated subqueries. Because of the inner join to user roles, an employee with two
        /// roles appears twice for the same clock-in, once per role name.
        /// </summary>
        public List<EmployeeClocktimeModel> GetClocktimes()
        {
            string docentityIntegrationClause = "";
            string docentityIntegrationClause2 = "";

            // When integration is on, both SalesAmount parts drop documents whose DeliveryType is
            // 1. The two strings are identical, but each is spliced into a different subquery of
            // the SQL below.
            if (_posConfig.IntegrationEnabled)
            {
                docentityIntegrationClause = " and d.\"DeliveryType\" != 1 ";
                docentityIntegrationClause2 = " and d.\"DeliveryType\" != 1 ";
            }

            // A document counts toward a shift when its ClId equals the shift Id, or when ClId is
            // null or equal to the constant it is coalesced to and its Date is at or after
            // ClockInTime. SalesAmount adds two parts. The first is the payments (method not 3) on
            // orders that are neither damaged nor staff. The second is orders with Status 6 and no
            // linked payment document. The PosConfiguations join matches every config row, and if
            // the table is empty the CASE falls to the ClientId-is-null branch.
            string sql = @"select ec.""Id"", e.""Name"" as ""EmployeeName"", e.""FoodLimit"", e.""UserId"" as ""EmployeeUserId"", r.""Name"" as ""RoleName"", null as ""AdminClockin"", ec.""ClockTimeType"", ec.""EmployeeId"", ec.""ClockInTime"", ec.""Description"", ec.""HandoverAmount"", ec.""StartingAmount"", ec.""Status"", ec.""UserId"", ec.""ClockOutTime"", (select COALESCE(SUM(""SubTotal"" + ""VatAmount""), 0) from ""Documents"" where ""Discriminator""='Payment' and (""ClId""=ec.""Id"" OR (COALESCE(""ClId"",'00000000-0000-0000-0000-000000000000')='00000000-0000-0000-0000-000000000000' and ""Date"">=ec.""ClockInTime"")) and ""EmployeeId""=e.""Id"" and ""PaymentMethod"" = 3) as ""FreeAmount"", (select COALESCE(SUM(""SubTotal"" + ""VatAmount""), 0) from ""Documents"" where ""Discriminator""='Payment' and (""ClId""=ec.""Id"" OR (COALESCE(""ClId"",'00000000-0000-0000-0000-000000000000')='00000000-0000-0000-0000-000000000000' and ""Date"">=ec.""ClockInTime"")) and ""EmployeeId""=e.""Id"" and ""PaymentMethod"" = 7) as ""DuePaymentAmount"", (select COALESCE(SUM(""SubTotal"" + ""VatAmount""), 0) from ""Documents"" where ""Discriminator""='Payment' and (""ClId""=ec.""Id"" OR (COALESCE(""ClId"",'00000000-0000-0000-0000-000000000000')='00000000-0000-0000-0000-000000000000' and ""Date"">=ec.""ClockInTime"")) and ""EmployeeId""=e.""Id"" and (""PaymentMethod"" = 2 or ""PaymentMethod"" = 5)) as ""BankAmount"", (select COALESCE(SUM(""SubTotal"" + ""VatAmount""), 0) from ""Documents"" as d inner join ""Banks"" as b on b.""Id""=d.""BankId"" where b.""Name""='Paysera' and ""Discriminator""='Payment' and (""ClId""=ec.""Id"" OR (COALESCE(""ClId"",'00000000-0000-0000-0000-000000000000')='00000000-0000-0000-0000-000000000000' and ""Date"">=ec.""ClockInTime"")) and ""EmployeeId""=e.""Id"" and (""PaymentMethod"" = 2 or ""PaymentMethod"" = 5)) as ""PayseraAmount"", (select COALESCE(SUM(""SubTotal"" + ""VatAmount""), 0) from ""Documents"" as d inner join ""Banks"" as b on b.""Id""=d.""BankId"" where b.""Name""='Swinto' and ""Discriminator""='Payment' and (""ClId""=ec.""Id"" OR (COALESCE(""ClId"",'00000000-0000-0000-0000-000000000000')='00000000-0000-0000-0000-000000000000' and ""Date"">=ec.""ClockInTime"")) and ""EmployeeId""=e.""Id"" and (""PaymentMethod"" = 2 or ""PaymentMethod"" = 5)) as ""SwintoAmount"", ((select COALESCE(SUM(p.""SubTotal"" + p.""VatAmount""), 0) from ""Documents"" p inner join ""Documents"" d on d.""Id""=p.""DocumentId"" where p.""Discriminator""='Payment'" + docentityIntegrationClause2 + @" and (d.""DamagedFlag""=false or d.""DamagedFlag"" is null) and (d.""StaffFlag""=false or d.""StaffFlag"" is null) and (p.""ClId""=ec.""Id"" OR (COALESCE(p.""ClId"",'00000000-0000-0000-0000-000000000000')='00000000-0000-0000-0000-000000000000' and p.""Date"">=ec.""ClockInTime"")) and p.""EmployeeId""=e.""Id"" and (p.""PaymentMethod"" != 3) and CASE WHEN PC.""DontCalculateClientCardSales""=false THEN true ELSE d.""ClientId"" is null END) + (select COALESCE(SUM(d.""SubTotal"" + d.""VatAmount""), 0)from ""Documents"" as d left join ""Documents"" as pa on d.""Id"" = pa.""DocumentId"" where d.""Discriminator""='SalesOrder' and coalesce(pa.""Status"",-1) = -1 " + docentityIntegrationClause + @" and (d.""DamagedFlag""=false or d.""DamagedFlag"" is null) and (d.""StaffFlag""=false or d.""StaffFlag"" is null) and (d.""ClId""=ec.""Id"" OR (COALESCE(d.""ClId"",'00000000-0000-0000-0000-000000000000')='00000000-0000-0000-0000-000000000000' and d.""Date"">=ec.""ClockInTime"") ) and d.""SalesOrder_EmployeeId""=e.""Id"" and d.""Status"" = 6 and CASE WHEN PC.""DontCalculateClientCardSales""=false THEN true ELSE d.""ClientId"" is null END)) as ""SalesAmount"", (select COALESCE(SUM(""Amount""), 0) from ""WaiterExpenses"" where ""EmployeeClockinId""=ec.""Id"") as ""Expenses"", (select COALESCE(SUM(""SubTotal"" + ""VatAmount""), 0)from ""Documents"" where ""Discriminator""='SalesOrder' and ""DamagedFlag""=true and (""ClId""=ec.""Id"" OR (COALESCE(""ClId"",'00000000-0000-0000-0000-000000000000')='00000000-0000-0000-0000-000000000000' and ""Date"">=ec.""ClockInTime"")) and ""SalesOrder_EmployeeId""=e.""Id"" and ""ClientId"" is null) as ""Damages"", (select COALESCE(SUM(""SubTotal"" + ""VatAmount""), 0) from ""Documents"" where ""Discriminator""='SalesOrder' and (""ClId""=ec.""Id"" OR (COALESCE(""ClId"",'00000000-0000-0000-0000-000000000000')='00000000-0000-0000-0000-000000000000' and ""Date"">=ec.""ClockInTime"")) and ""SalesOrder_EmployeeId""=e.""Id"" and ""DeliveryClientId"" is not null) as ""DeliveryAmount"", (select COALESCE(SUM(""EmployeeTip""), 0) from ""Documents"" where ""Discriminator""='SalesOrder' and (""ClId""=ec.""Id"" OR (COALESCE(""ClId"",'00000000-0000-0000-0000-000000000000')='00000000-0000-0000-0000-000000000000' and ""Date"">=ec.""ClockInTime"")) and ""SalesOrder_EmployeeId""=e.""Id"") as ""EmployeeTip"", (select COALESCE(SUM(di.""PricePerUnit""), 0) from ""DocumentItems"" as di inner join ""Documents"" as d on di.""DocumentId""=d.""Id"" where d.""Discriminator""='SalesOrder' and (d.""ClId""=ec.""Id"" OR (COALESCE(d.""ClId"",'00000000-0000-0000-0000-000000000000')='00000000-0000-0000-0000-000000000000' and d.""Date"">=ec.""ClockInTime"")) and d.""SalesOrder_EmployeeId""=e.""Id"" and di.""ServiceFee""=true) as ""ServiceFee"" from ""EmployeeClockTimes"" as ec inner join ""Employees"" as e on e.""Id"" = ec.""EmployeeId"" inner join ""AspNetUserRoles"" as ur on ur.""UserId"" = e.""UserId"" inner join ""AspNetRoles"" as r on r.""Id"" = ur.""RoleId"" left join ""PosConfiguations"" as PC on PC.""Id"" is not null where ec.""Status"" = false";
            // The query is read-only (AsNoTracking) and the whole list comes back at once. With no
            // open clock-ins the list is empty, not null.
            var clocktimes = Context.EmployeeClocktimeModel
                .FromSqlRaw(sql)
                .AsNoTracking()
                .ToList();
            return clocktimes;
        }

        /// <summary>
        /// Builds the same projection as GetClocktimes but limited to one clock-in Id. It returns
        /// null when that clock-in does not exist or is already closed (Status true).
        /// </summary>
        public EmployeeClocktimeModel GetClocktimeByClId(Guid clockinId)
        {
            string docentityIntegrationClause = "";
            string docentityIntegrationClause2 = "";

            // The integration filter here is the same as in GetClocktimes. Any change to the SQL
            // must be made in both methods to keep their totals equal.
            if (_posConfig.IntegrationEnabled)
            {
                docentityIntegrationClause = " and d.\"DeliveryType\" != 1 ";
                docentityIntegrationClause2 = " and d.\"DeliveryType\" != 1 ";
            }

            // The Guid is written into the SQL through ToString, which gives the hyphenated
            // 36-character form, and is then compared as text with ec.Id.
            string sql = @"select ec.""Id"", e.""Name"" as ""EmployeeName"", e.""FoodLimit"", e.""UserId"" as ""EmployeeUserId"", r.""Name"" as ""RoleName"", null as ""AdminClockin"", ec.""ClockTimeType"", ec.""EmployeeId"", ec.""ClockInTime"", ec.""Description"", ec.""HandoverAmount"", ec.""StartingAmount"", ec.""Status"", ec.""UserId"", ec.""ClockOutTime"", (select COALESCE(SUM(""SubTotal"" + ""VatAmount""), 0) from ""Documents"" where ""Discriminator""='Payment' and (""ClId""=ec.""Id"" OR (COALESCE(""ClId"",'00000000-0000-0000-0000-000000000000')='00000000-0000-0000-0000-000000000000' and ""Date"">=ec.""ClockInTime"")) and ""EmployeeId""=e.""Id"" and ""PaymentMethod"" = 3) as ""FreeAmount"", (select COALESCE(SUM(""SubTotal"" + ""VatAmount""), 0) from ""Documents"" where ""Discriminator""='Payment' and (""ClId""=ec.""Id"" OR (COALESCE(""ClId"",'00000000-0000-0000-0000-000000000000')='00000000-0000-0000-0000-000000000000' and ""Date"">=ec.""ClockInTime"")) and ""EmployeeId""=e.""Id"" and ""PaymentMethod"" = 7) as ""DuePaymentAmount"", (select COALESCE(SUM(""SubTotal"" + ""VatAmount""), 0) from ""Documents"" where ""Discriminator""='Payment' and (""ClId""=ec.""Id"" OR (COALESCE(""ClId"",'00000000-0000-0000-0000-000000000000')='00000000-0000-0000-0000-000000000000' and ""Date"">=ec.""ClockInTime"")) and ""EmployeeId""=e.""Id"" and (""PaymentMethod"" = 2 or ""PaymentMethod"" = 5)) as ""BankAmount"", (select COALESCE(SUM(""SubTotal"" + ""VatAmount""), 0) from ""Documents"" as d inner join ""Banks"" as b on b.""Id""=d.""BankId"" where b.""Name""='Paysera' and ""Discriminator""='Payment' and (""ClId""=ec.""Id"" OR (COALESCE(""ClId"",'00000000-0000-0000-0000-000000000000')='00000000-0000-0000-0000-000000000000' and ""Date"">=ec.""ClockInTime"")) and ""EmployeeId""=e.""Id"" and (""PaymentMethod"" = 2 or ""PaymentMethod"" = 5)) as ""PayseraAmount"", (select COALESCE(SUM(""SubTotal"" + ""VatAmount""), 0) from ""Documents"" as d inner join ""Banks"" as b on b.""Id""=d.""BankId"" where b.""Name""='Swinto' and ""Discriminator""='Payment' and (""ClId""=ec.""Id"" OR (COALESCE(""ClId"",'00000000-0000-0000-0000-000000000000')='00000000-0000-0000-0000-000000000000' and ""Date"">=ec.""ClockInTime"")) and ""EmployeeId""=e.""Id"" and (""PaymentMethod"" = 2 or ""PaymentMethod"" = 5)) as ""SwintoAmount"", ((select COALESCE(SUM(p.""SubTotal"" + p.""VatAmount""), 0) from ""Documents"" p inner join ""Documents"" d on d.""Id""=p.""DocumentId"" where p.""Discriminator""='Payment'" + docentityIntegrationClause2 + @" and (d.""DamagedFlag""=false or d.""DamagedFlag"" is null) and (d.""StaffFlag""=false or d.""StaffFlag"" is null) and (p.""ClId""=ec.""Id"" OR (COALESCE(p.""ClId"",'00000000-0000-0000-0000-000000000000')='00000000-0000-0000-0000-000000000000' and p.""Date"">=ec.""ClockInTime"")) and p.""EmployeeId""=e.""Id"" and (p.""PaymentMethod"" != 3) and CASE WHEN PC.""DontCalculateClientCardSales""=false THEN true ELSE d.""ClientId"" is null END) + (select COALESCE(SUM(d.""SubTotal"" + d.""VatAmount""), 0)from ""Documents"" as d left join ""Documents"" as pa on d.""Id"" = pa.""DocumentId"" where d.""Discriminator""='SalesOrder' and coalesce(pa.""Status"",-1) = -1 " + docentityIntegrationClause + @" and (d.""DamagedFlag""=false or d.""DamagedFlag"" is null) and (d.""StaffFlag""=false or d.""StaffFlag"" is null) and (d.""ClId""=ec.""Id"" OR (COALESCE(d.""ClId"",'00000000-0000-0000-0000-000000000000')='00000000-0000-0000-0000-000000000000' and d.""Date"">=ec.""ClockInTime"") ) and d.""SalesOrder_EmployeeId""=e.""Id"" and d.""Status"" = 6 and CASE WHEN PC.""DontCalculateClientCardSales""=false THEN true ELSE d.""ClientId"" is null END)) as ""SalesAmount"", (select COALESCE(SUM(""Amount""), 0) from ""WaiterExpenses"" where ""EmployeeClockinId""=ec.""Id"") as ""Expenses"", (select COALESCE(SUM(""SubTotal"" + ""VatAmount""), 0)from ""Documents"" where ""Discriminator""='SalesOrder' and ""DamagedFlag""=true and (""ClId""=ec.""Id"" OR (COALESCE(""ClId"",'00000000-0000-0000-0000-000000000000')='00000000-0000-0000-0000-000000000000' and ""Date"">=ec.""ClockInTime"")) and ""SalesOrder_EmployeeId""=e.""Id"" and ""ClientId"" is null) as ""Damages"", (select COALESCE(SUM(""SubTotal"" + ""VatAmount""), 0) from ""Documents"" where ""Discriminator""='SalesOrder' and (""ClId""=ec.""Id"" OR (COALESCE(""ClId"",'00000000-0000-0000-0000-000000000000')='00000000-0000-0000-0000-000000000000' and ""Date"">=ec.""ClockInTime"")) and ""SalesOrder_EmployeeId""=e.""Id"" and ""DeliveryClientId"" is not null) as ""DeliveryAmount"", (select COALESCE(SUM(""EmployeeTip""), 0) from ""Documents"" where ""Discriminator""='SalesOrder' and (""ClId""=ec.""Id"" OR (COALESCE(""ClId"",'00000000-0000-0000-0000-000000000000')='00000000-0000-0000-0000-000000000000' and ""Date"">=ec.""ClockInTime"")) and ""SalesOrder_EmployeeId""=e.""Id"") as ""EmployeeTip"", (select COALESCE(SUM(di.""PricePerUnit""), 0) from ""DocumentItems"" as di inner join ""Documents"" as d on di.""DocumentId""=d.""Id"" where d.""Discriminator""='SalesOrder' and (d.""ClId""=ec.""Id"" OR (COALESCE(d.""ClId"",'00000000-0000-0000-0000-000000000000')='00000000-0000-0000-0000-000000000000' and d.""Date"">=ec.""ClockInTime"")) and d.""SalesOrder_EmployeeId""=e.""Id"" and di.""ServiceFee""=true) as ""ServiceFee"" from ""EmployeeClockTimes"" as ec inner join ""Employees"" as e on e.""Id"" = ec.""EmployeeId"" inner join ""AspNetUserRoles"" as ur on ur.""UserId"" = e.""UserId"" inner join ""AspNetRoles"" as r on r.""Id"" = ur.""RoleId"" left join ""PosConfiguations"" as PC on PC.""Id"" is not null where ec.""Id""='"+ clockinId.ToString() + "' and ec.\"Status\" = false";
            // If role joins produce several rows, FirstOrDefault returns the first of them, which
            // holds one of the employee's role names.
            var clocktime = Context.EmployeeClocktimeModel
                .FromSqlRaw(sql)
                .AsNoTracking()
                .FirstOrDefault();
            return clocktime;
        }

        /// <summary>
        /// Finds the active, non-deleted employee whose user has the given pin, along with the
        /// stored totals of that employee's clock-ins, latest ClockInTime first. Because
        /// EmployeeClockTimes is left-joined, an employee who never clocked in still yields a row
        /// whose clock-in fields are null.
        /// </summary>
        public EmployeeClocktimeModel GetEmployeeClockTime(string pin)
        {
            // Unlike the other queries, this one stores no computed totals. It reads the amounts
            // saved on the EmployeeClockTimes row and takes AdminClockin from the configuration
            // table.
            var query= @"select EC.""Id"", E.""Id"" as ""EmployeeId"", EC.""ClockTimeType"", EC.""ClockInTime"", EC.""ClockOutTime"", EC.""SalesAmount"", EC.""FreeAmount"", EC.""BankAmount"", EC.""PayseraAmount"", EC.""SwintoAmount"", EC.""Expenses"", EC.""StartingAmount"", EC.""DuePaymentAmount"", EC.""HandoverAmount"", EC.""Status"", EC.""Description"", EC.""UserId"", EC.""Damages"", EC.""DeliveryAmount"", EC.""EmployeeTip"", EC.""ServiceFee"", R.""Name"" as ""RoleName"", CFG.""AdminClockin"", E.""Name"" as ""EmployeeName"", E.""UserId"" as ""EmployeeUserId"", E.""FoodLimit"" from ""AspNetUsers"" U inner join ""AspNetUserRoles"" UR on UR.""UserId"" = U.""Id"" inner join ""AspNetRoles"" R on R.""Id"" =UR.""RoleId"" inner join ""Employees"" E on E.""UserId"" = U.""Id"" left join ""EmployeeClockTimes"" EC on EC.""EmployeeId"" = E.""Id"" left join ""PosConfiguations"" CFG on CFG.""Id"" is not null where U.""Pin""={0}  AND U.""Active"" AND E.""Active"" AND E.""Deleted""=false ORDER BY EC.""ClockInTime"" DESC ";
            // The pin is passed as a parameter for the {0} placeholder, and a null pin is sent as
            // an empty string. The query is not marked AsNoTracking.
            var employeeClockTime = Context.EmployeeClocktimeModel
                .FromSqlRaw(query, pin ?? "")
                .FirstOrDefault();
            return employeeClockTime;
        }

        /// <summary>
        /// Opens a shift unless the employee already has one, and returns the open shift in both
        /// cases. The fiscal opening deposit is sent only when a new row is saved.
        /// </summary>
        public new EmployeeClockTime Create(EmployeeClockTime employeeClockTime)
        {
            // The employee must exist before anything is written. A null or empty EmployeeId, or
            // one with no Employees row, throws a bad-request exception with a localized message.
            if (employeeClockTime.EmployeeId.IsNullOrEmpty() || Context.Employees.Where(g => g.Id == employeeClockTime.EmployeeId).FirstOrDefault() == null)
            {
                throw new DralazaPosBadRequestException(_posConfig.Localizator.Get("Punetori nuk ekziston", _posConfig.LanguageCode));
            }
            // The Id is assigned here rather than by the database, so the returned object already
            // carries its key before SaveChanges.
            employeeClockTime.Id = Guid.NewGuid();
            employeeClockTime.IsValid(false);

            // An existing shift is any row for this employee with a null ClockOutTime, whatever
            // its Status. If several exist, FirstOrDefault picks one, and the SQL sets no order.
            var existingClockin = Context.EmployeeClockTimes.FromSqlRaw(@"select * from ""EmployeeClockTimes"" where ""ClockOutTime"" is null and  ""EmployeeId""= '" + employeeClockTime.EmployeeId.ToString() + "'")
                .FirstOrDefault();
            if (existingClockin == null)
            {
                

                // The insert is saved before any fiscal call. If the fiscal API throws afterwards,
                // the shift stays recorded.
                Context.EmployeeClockTimes.Add(employeeClockTime);
                Context.SaveChanges();


                // CountryCode is compared case-insensitively through ToUpper. Any code other than
                // ME or AL, or a null code, saves the shift with no fiscal call.
                if (_posConfig.CountryCode != null && _posConfig.CountryCode.ToUpper() == "ME")
                {
                    //Open Fiscal balance
                    var employeeAPIInfo = Context.EmployeeAPIInfo
                    .FromSqlRaw(@"select ""ApiCode"",""DynamicPath"", ""ApiToken"", null as ""ApiProviderName"" from ""Employees"" cross join ""PosConfiguations"" inner join ""Printers"" P on ""PosConfiguations"".""FiscalPrinterId"" = P.""Id"" where ""Employees"".""Id""='" + employeeClockTime.EmployeeId.ToString() + "'")
                    .FirstOrDefault();

                    // A missing StartingAmount is deposited as 0.00. The decimal is narrowed to
                    // double for the fiscal API. The call's result is not checked.
                    // Without a fiscal printer no row comes back and the deposit is skipped, as
                    // for AL.
                    if (employeeAPIInfo != null)
                    {
                        var result = MEFiscalAPI.Instance(_posConfig.writeLogs).DepositCASH(employeeAPIInfo.DynamicPath, employeeAPIInfo.ApiCode, null, employeeClockTime.StartingAmount.HasValue ? (double)employeeClockTime.StartingAmount.Value : 0.00);
                    }
                }
                else if (_posConfig.CountryCode != null && _posConfig.CountryCode.ToUpper() == "AL")
                {
                    // The join through FiscalPrinterTypes supplies the provider name. With no
                    // configured fiscal printer, or no matching printer type, no row comes back.
                    string query = @"select ""ApiCode"",""DynamicPath"", ""ApiToken"", FP.""NormalizedName"" as ""ApiProviderName"" from ""Employees"" cross join ""PosConfiguations"" inner join ""Printers"" P on ""PosConfiguations"".""FiscalPrinterId"" = P.""Id"" inner join ""FiscalPrinterTypes"" as FP on P.""FiscalPrinterTypeId""=FP.""Id""  where ""Employees"".""Id""='" + employeeClockTime.EmployeeId.ToString() + "'";
                    
                    var employeeAPIInfo = Context.EmployeeAPIInfo
                    .FromSqlRaw(query)
                    .FirstOrDefault();

                    // The opening balance is sent only for the fature.al provider with a non-empty
                    // token. Any other provider, or a missing token, skips the call without an
                    // error.
                    if (employeeAPIInfo != null && employeeAPIInfo.ApiProviderName == "fature.al" && employeeAPIInfo.ApiToken != null && employeeAPIInfo.ApiToken != "")
                    {
                        // StartingAmount is sent as a double, with 0.00 when it is null. The
                        // returned result is not used.
                        var result = ALFiscalAPI.Instance(_posConfig.version, _posConfig.writeLogs).OpenBalance(employeeAPIInfo.DynamicPath, employeeAPIInfo.ApiToken, employeeClockTime.StartingAmount.HasValue ? (double)employeeClockTime.StartingAmount.Value : 0.00);
                    }
                }


                // This is the newly saved entity, now holding its generated Id.
                return employeeClockTime;
            }
            else
            {
                // The open shift is returned as loaded from the database, and the passed-in object
                // is discarded, so its StartingAmount and other values are not stored.
                return (EmployeeClockTime)existingClockin;
            }
        }

        /// <summary>
        /// Closes the fiscal balance for the fature.al provider. It returns the API's result, or
        /// null when no call is made.
        /// </summary>
        public bool? ApiClockOut(Guid employeeClockTimeId)
        {
            // The given Guid is matched against Employees.Id in this lookup.
            string query = @"select ""ApiCode"",""DynamicPath"", ""ApiToken"", FP.""NormalizedName"" as ""ApiProviderName"" from ""Employees"" cross join ""PosConfiguations"" inner join ""Printers"" P on ""PosConfiguations"".""FiscalPrinterId"" = P.""Id"" inner join ""FiscalPrinterTypes"" as FP on P.""FiscalPrinterTypeId""=FP.""Id""  where ""Employees"".""Id""='" + employeeClockTimeId.ToString() + "'";


            var employeeAPIInfo = Context.EmployeeAPIInfo
            .FromSqlRaw(query)
            .FirstOrDefault();

            // This uses the same provider and token conditions as the AL opening in Create. No
            // CountryCode check is made here.
            if (employeeAPIInfo != null && employeeAPIInfo.ApiProviderName == "fature.al" && employeeAPIInfo.ApiToken != null && employeeAPIInfo.ApiToken != "")
            {
                var result = ALFiscalAPI.Instance(_posConfig.version, _posConfig.writeLogs).CloseBalance(employeeAPIInfo.DynamicPath, employeeAPIInfo.ApiToken);
                
                return result;
            }
            else
            {
                // Null means no fiscal info was found, the provider was not fature.al, or the
                // token was empty. It is different from a false result returned by the API.
                return null;
            }

        }

        /// <summary>
        /// Returns one summary per employee for the business day that starts at fromDate plus
        /// 05:30. It includes both open and closed shifts whose ClockInTime falls in the window.
        /// </summary>
        public List<EmployeeClocktimeModel> GetAllClocktimesForTheDay(DateTime fromDate)
        {
            // Example: a fromDate of the 10th at 00:00 gives the 10th 05:30 to the 11th 05:30.
            // Both bounds are inclusive in the SQL below.
            DateTime fromDateModified = fromDate.AddHours(5.5);
            DateTime ToDate = fromDate.AddDays(1).AddHours(5.5);
            string query = "";
            string query2 = "";

            // Only today's date gets the open-ended window. The time of day is added to fromDate,
            // so at 14:00 the check compares 14:00 with 05:30, and the window runs from today
            // 05:30 with no upper bound.
            if (DateTime.Today == fromDate.Date)
            {
                fromDate = fromDate.Add(DateTime.Now.TimeOfDay);
                if (fromDate >= fromDateModified)
                {
                    // query filters shifts by ClockInTime, and query2 filters the SalesAmount
                    // documents by their own Date. The two windows are the same but apply to
                    // different rows.
                    query = " ec.\"ClockInTime\">='" + fromDateModified.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
                    query2 = " p.\"Date\" >='" + fromDateModified.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
                }
                else
                {
                    // Before 05:30 the open business day is yesterday's, up to today 05:30.
                    query = " ec.\"ClockInTime\"<='" + fromDateModified.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND ec.\"ClockInTime\">='" + fromDateModified.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
                    query2 = " p.\"Date\" <='" + fromDateModified.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND p.\"Date\">='" + fromDateModified.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
                }

            }
            else
            {
                // For any past or future date the window is closed at both ends, even if a shift
                // runs past the upper bound.
                query = " ec.\"ClockInTime\">='" + fromDateModified.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND ec.\"ClockInTime\"<='" + ToDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
                query2 = " p.\"Date\" >='" + fromDateModified.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND p.\"Date\"<='" + ToDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }

            // FreeAmount, BankAmount, PayseraAmount, SwintoAmount, Damages and DeliveryAmount are
            // returned as null here. DuePaymentAmount, EmployeeTip and ServiceFee are read from
            // the stored clock-in row instead of being computed.
            string queryString = "select ec.\"Id\", e.\"Name\" as \"EmployeeName\", e.\"FoodLimit\", e.\"UserId\" as \"EmployeeUserId\", null as \"RoleName\", null as \"AdminClockin\", ec.\"ClockTimeType\", ec.\"EmployeeId\", ec.\"ClockInTime\", ec.\"Description\", ec.\"HandoverAmount\", ec.\"StartingAmount\", ec.\"Status\", ec.\"UserId\", ec.\"ClockOutTime\", ec.\"DuePaymentAmount\", EC.\"EmployeeTip\", EC.\"ServiceFee\", null as \"FreeAmount\", null as \"BankAmount\", null as \"PayseraAmount\", null as \"SwintoAmount\", null as \"Damages\", ((select COALESCE(SUM(p.\"SubTotal\" + p.\"VatAmount\"), 0) from \"Documents\" p inner join \"Documents\" d on d.\"Id\"=p.\"DocumentId\" where p.\"Discriminator\"='Payment' and (d.\"DamagedFlag\"=false or d.\"DamagedFlag\" is null) and (d.\"StaffFlag\"=false or d.\"StaffFlag\" is null) and " + query2 + " and p.\"EmployeeId\"=e.\"Id\" and (p.\"PaymentMethod\" != 3) and CASE WHEN PC.\"DontCalculateClientCardSales\"=false THEN true ELSE d.\"ClientId\" is null END) + (select COALESCE(SUM(\"SubTotal\" + \"VatAmount\"), 0)from \"Documents\" p where p.\"Discriminator\"='SalesOrder' and (p.\"DamagedFlag\"=false or p.\"DamagedFlag\" is null) and (p.\"StaffFlag\"=false or p.\"StaffFlag\" is null) and " + query2 + "  and p.\"SalesOrder_EmployeeId\"=e.\"Id\" and p.\"Status\" = 6 and CASE WHEN PC.\"DontCalculateClientCardSales\"=false THEN true ELSE p.\"ClientId\" is null END)) as \"SalesAmount\", (select COALESCE(SUM(\"Amount\"), 0) from \"WaiterExpenses\" where \"EmployeeClockinId\"=ec.\"Id\") as \"Expenses\", null as \"DeliveryAmount\" from \"EmployeeClockTimes\" as ec inner join \"Employees\" as e on e.\"Id\" = ec.\"EmployeeId\" left join \"PosConfiguations\" as PC on PC.\"Id\" is not null where " + query;

            // The raw rows are fetched untracked, and the grouping below runs in memory on them.
            var responseTemp = Context.EmployeeClocktimeModel
                .FromSqlRaw(queryString)
                .AsNoTracking()
                .ToList();

            // Shifts are collapsed per employee, and every field but Expenses is taken from the
            // first row of the group. Expenses are per shift, so they are added across an
            // employee's shifts. The SalesAmount subquery is bounded by date and employee only, so
            // every shift of one employee already carries the same figure.
            return responseTemp
           .GroupBy(so => new
           {
               so.EmployeeId
           })
           .Select(gso => new EmployeeClocktimeModel()
           {
               Id = gso.FirstOrDefault().Id,
               EmployeeName = gso.FirstOrDefault().EmployeeName,
               FoodLimit = gso.FirstOrDefault().FoodLimit,
               EmployeeUserId = gso.FirstOrDefault().EmployeeUserId,
               RoleName = gso.FirstOrDefault().RoleName,
               AdminClockin = gso.FirstOrDefault().AdminClockin,
               ClockTimeType = gso.FirstOrDefault().ClockTimeType,
               EmployeeId = gso.FirstOrDefault().EmployeeId,
               ClockInTime = gso.FirstOrDefault().ClockInTime,
               Description = gso.FirstOrDefault().Description,
               HandoverAmount = gso.FirstOrDefault().HandoverAmount,
               StartingAmount = gso.FirstOrDefault().StartingAmount,
               Status = gso.FirstOrDefault().Status,
               UserId = gso.FirstOrDefault().UserId,
               ClockOutTime = gso.FirstOrDefault().ClockOutTime,
               FreeAmount = gso.FirstOrDefault().FreeAmount,
               BankAmount = gso.FirstOrDefault().BankAmount,
               PayseraAmount = gso.FirstOrDefault().PayseraAmount,
               SwintoAmount = gso.FirstOrDefault().SwintoAmount,
               Damages = gso.FirstOrDefault().Damages,
               SalesAmount = gso.FirstOrDefault().SalesAmount,
               Expenses = gso.Sum(x => x.Expenses),
               DeliveryAmount = gso.FirstOrDefault().DeliveryAmount,
               DuePaymentAmount = gso.FirstOrDefault().DuePaymentAmount,
               EmployeeTip = gso.FirstOrDefault().EmployeeTip,
               ServiceFee = gso.FirstOrDefault().ServiceFee
           }).ToList();
        }


        /// <summary>
        /// Builds one row of day totals across all employees for the business day that starts at
        /// fromDate plus 05:30. The today and earlier-or-later branches work as they do in
        /// GetAllClocktimesForTheDay.
        /// </summary>
        public DailyReportPrintModel GetDailySales(DateTime fromDate)
        {
            DateTime fromDateModified = fromDate.AddHours(5.5);
            DateTime ToDate = fromDate.AddDays(1).AddHours(5.5);
            string query = "";
            string query2 = "";

            if (DateTime.Today == fromDate.Date)
            {
                fromDate = fromDate.Add(DateTime.Now.TimeOfDay);
                if (fromDate >= fromDateModified)
                {
                    // query has no alias, so inside each subquery "Date" refers to that subquery's
                    // own Documents. query2 is prefixed with so. and filters the outer orders.
                    query = " " + "\"Date\"" + ">= '" + fromDateModified.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
                    query2 = " so." + "\"Date\"" + ">= '" + fromDateModified.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                }
                else
                {
                    // Before 05:30 the open business day is yesterday's, up to today 05:30.
                    query = " " + "\"Date\"" + "<= '" + fromDateModified.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND " + "\"Date\"" + ">=  '" + fromDateModified.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
                    query2 = " so." + "\"Date\"" + "<= '" + fromDateModified.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so." + "\"Date\"" + ">=  '" + fromDateModified.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
                }
            }
            else
            {
                // For a day other than today, the window is the closed interval from fromDate
                // 05:30 to the next day 05:30.
                query = " " + "\"Date\"" + ">= '" + fromDateModified.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND " + "\"Date\"" + "<=  '" + ToDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
                query2 = " so." + "\"Date\"" + ">= '" + fromDateModified.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so." + "\"Date\"" + "<=  '" + ToDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }

            // Total is, for each non-damaged, non-staff order in the window, its SubTotal plus
            // VatAmount minus any linked method-3 payments. Example: an order of 20 with a
            // method-3 payment of 5 adds 15. The other totals use COALESCE to become 0, but Total
            // comes from a plain SUM, so with no matching orders it is null. BarAmount and
            // KitchenAmount are always null.
            string queryString = "select SUM((so.\"SubTotal\"+so.\"VatAmount\") - COALESCE((select SUM(\"SubTotal\"+\"VatAmount\") from \"Documents\" where \"Discriminator\"='Payment' and \"DocumentId\"=so.\"Id\" and (\"PaymentMethod\"=3)), 0)) as \"Total\",(select COALESCE(SUM(\"SubTotal\" + \"VatAmount\"), 0)from \"Documents\" where \"Discriminator\"='SalesOrder' and \"DamagedFlag\"=true and " + query + " and \"ClientId\" is null) as \"Damages\", (select COALESCE(SUM(\"SubTotal\" + \"VatAmount\"), 0) from \"Documents\" where \"Discriminator\"='Payment' and " + query + " and \"PaymentMethod\" = 3) as \"FreeAmount\", (select COALESCE(SUM(\"SubTotal\" + \"VatAmount\"), 0) from \"Documents\" where \"Discriminator\"='Payment' and " + query + " and \"PaymentMethod\" = 7) as \"DuePaymentAmount\", (select COALESCE(SUM(\"SubTotal\" + \"VatAmount\"), 0) from \"Documents\" where \"Discriminator\"='Payment' and " + query + " and (\"PaymentMethod\" = 2 or \"PaymentMethod\" = 5)) as \"BankAmount\", (select COALESCE(SUM(\"SubTotal\" + \"VatAmount\"), 0) from \"Documents\" as d inner join \"Banks\" as b on b.\"Id\"=d.\"BankId\" where b.\"Name\"='Swinto' and \"Discriminator\"='Payment' and " + query + " and (\"PaymentMethod\" = 2 or \"PaymentMethod\" = 5)) as \"SwintoAmount\", (select COALESCE(SUM(\"SubTotal\" + \"VatAmount\"), 0) from \"Documents\" as d inner join \"Banks\" as b on b.\"Id\"=d.\"BankId\" where b.\"Name\"='Paysera' and \"Discriminator\"='Payment' and " + query + " and (\"PaymentMethod\" = 2 or \"PaymentMethod\" = 5)) as \"PayseraAmount\", (select COALESCE(SUM(\"SubTotal\" + \"VatAmount\"), 0) from \"Documents\" where \"Discriminator\"='Payment' and " + query + " and \"PaymentMethod\" = 0) as \"Fiscal\", (select COALESCE(SUM(\"SubTotal\" + \"VatAmount\"), 0) from \"Documents\" where \"Discriminator\"='SalesOrder' and " + query + " and \"DeliveryClientId\" is not null) as \"DeliveryAmount\", (select COALESCE(SUM(di.\"PricePerUnit\"), 0) from \"Documents\" as d inner join \"DocumentItems\" as di on di.\"DocumentId\"=d.\"Id\" where d.\"Discriminator\"='SalesOrder' and " + query + " and di.\"ServiceFee\"=true) as \"ServiceFee\", null as \"BarAmount\", null as \"KitchenAmount\" from \"Documents\" so left join \"Documents\" payments on so.\"Id\" = payments.\"DocumentId\" where so.\"Discriminator\"='SalesOrder' AND (so.\"DamagedFlag\"=false or so.\"DamagedFlag\" is null) AND (so.\"StaffFlag\"=false or so.\"StaffFlag\" is null) AND " + query2;



            // An aggregate query without GROUP BY returns one row, so the result is normally a
            // single model even on an empty day.
            DailyReportPrintModel ordersTotal = Context.DailyReportPrintModel
                  .FromSqlRaw(queryString)
                  .FirstOrDefault();

            return ordersTotal;

        }

        /// <summary>
        /// Sums PricePerUnit times Quantity of order items per product category type for the
        /// business day, with one row for each CategoryType that has sales.
        /// </summary>
        public List<DailyReportCategoryTypeSalesModel> GetDailySalesByCategoryType(DateTime fromDate)
        {

            DateTime fromDateModified = fromDate.AddHours(5.5);
            DateTime ToDate = fromDate.AddDays(1).AddHours(5.5);
            string query = "";
            string query2 = "";

            if (DateTime.Today == fromDate.Date)
            {
                fromDate = fromDate.Add(DateTime.Now.TimeOfDay);
                if (fromDate >= fromDateModified)
                {
                    // The alias p here is used inside the NOT IN subquery. There p names the
                    // payment Documents and hides the outer Products alias p, so this window
                    // filters payment dates.
                    query = " p." + "\"Date\"" + ">= '" + fromDateModified.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
                    query2 = " so." + "\"Date\"" + ">= '" + fromDateModified.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'";
                }
                else
                {
                    // Before 05:30 the open business day is yesterday's, up to today 05:30.
                    query = " p." + "\"Date\"" + "<= '" + fromDateModified.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND p." + "\"Date\"" + ">=  '" + fromDateModified.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
                    query2 = " so." + "\"Date\"" + "<= '" + fromDateModified.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so." + "\"Date\"" + ">=  '" + fromDateModified.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";


                }
            }
            else
            {
                // For a day other than today, both the payment window and the order window are
                // closed at the next day's 05:30.
                query = " p." + "\"Date\"" + ">= '" + fromDateModified.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND p." + "\"Date\"" + "<=  '" + ToDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
                query2 = " so." + "\"Date\"" + ">= '" + fromDateModified.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND so." + "\"Date\"" + "<=  '" + ToDate.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }
            // An order is left out completely if it has a method-3 payment dated in the window.
            // Damaged and staff orders are also left out. Products or categories without a
            // matching row drop their items because of the inner joins.
            string queryString = "select COALESCE(sum(di." + "\"PricePerUnit\"" + "*di." + "\"Quantity\"" + "), 0) as \"Total\", pc." + "\"CategoryType\"" + " from \"Documents\" so inner join \"DocumentItems\" as di on so.\"Id\" = di.\"DocumentId\" inner join \"Products\" as p on p.\"Id\"=di.\"ProductId\" inner join \"ProductCategories\" as pc on pc.\"Id\"=p.\"CategoryId\" where so.\"Discriminator\"='SalesOrder' and di.\"DocumentId\" not in (select p.\"DocumentId\" from \"Documents\" as p where p.\"Discriminator\"='Payment' and (p.\"PaymentMethod\"=3) and " + query + ") and (so.\"DamagedFlag\"=false or so.\"DamagedFlag\" is null) AND (so.\"StaffFlag\"=false or so.\"StaffFlag\" is null) AND " + query2 + "group by pc.\"CategoryType\" ";

            // The results are untracked. The list is empty when there are no qualifying sales.
            var mainCategories = Context.DailyReportCategoryTypeSalesModel
                  .FromSqlRaw(queryString)
                .AsNoTracking()
                .ToList();

            return mainCategories;
        }

        /// <summary>
        /// Closes every open type-0 shift that belongs to a user whose role NormalizedName is
        /// 'staf' and that started before the current business day began. It writes ClockTimeType
        /// 1, Status true and the current time as ClockOutTime.
        /// </summary>
        public void StaffEmployeeClockout()
        {
            DateTime currentDateTime = DateTime.Now;
            // The cutoff is the start of the business day that is running now. At 10:00 it is
            // today 05:30, and at 03:00 it is yesterday 05:30, so shifts begun in the current
            // business day stay open.
            DateTime fromDateModified = DateTime.Today.AddHours(5.5);
            DateTime fromDateModified2 = DateTime.Today.AddDays(-1).AddHours(5.5);
            string clockInTime = "";

            if (currentDateTime >= fromDateModified)
            {
                clockInTime = fromDateModified.ToString("yyyy-MM-dd HH:mm:ss.fff");
            }
            else
            {
                clockInTime = fromDateModified2.ToString("yyyy-MM-dd HH:mm:ss.fff");
            }

            // The update runs directly against the database and does not go through the change
            // tracker. Tracked EmployeeClockTime entities in this context keep their old values.
            var sql = "update \"EmployeeClockTimes\" as ec set \"ClockTimeType\"=1, \"Status\"=true, \"ClockOutTime\"='" + currentDateTime.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' from \"Employees\" as e inner join \"AspNetUserRoles\" as ur on ur.\"UserId\" = e.\"UserId\" inner join \"AspNetRoles\" as r on r.\"Id\" = ur.\"RoleId\" where e.\"Id\" = ec.\"EmployeeId\" and r.\"NormalizedName\" = 'staf' and ec.\"ClockInTime\"<'" + clockInTime + "' and ec.\"ClockTimeType\" = 0 and ec.\"Status\" = false";

            Context.Database.ExecuteSqlRaw(sql);
        }

        /// <summary>
        /// Selects the same rows that StaffEmployeeClockout would close, using the same cutoff and
        /// conditions. Called before the clock-out, it lists the shifts about to be closed. Called
        /// after, it returns none of them, because their Status is then true.
        /// </summary>
        public List<EmployeeClockTime> GetStaffClockins()
        {
            DateTime currentDateTime = DateTime.Now;
            DateTime fromDateModified = DateTime.Today.AddHours(5.5);
            DateTime fromDateModified2 = DateTime.Today.AddDays(-1).AddHours(5.5);

            string clockInTime = "";

            // This cutoff choice copies StaffEmployeeClockout. If either one changes, the two stop
            // matching the same rows.
            if (currentDateTime >= fromDateModified)
            {
                clockInTime = fromDateModified.ToString("yyyy-MM-dd HH:mm:ss.fff");
            }
            else
            {
                clockInTime = fromDateModified2.ToString("yyyy-MM-dd HH:mm:ss.fff");
            }



            var sql = "select ec.* from \"EmployeeClockTimes\" as ec  inner join \"Employees\" as e on e.\"Id\"=ec.\"EmployeeId\"inner join \"AspNetUserRoles\" as ur on ur.\"UserId\" = e.\"UserId\" inner join \"AspNetRoles\" as r on r.\"Id\" = ur.\"RoleId\" where r.\"NormalizedName\" = 'staf' and ec.\"ClockInTime\"<'" + clockInTime + "' and ec.\"ClockTimeType\" = 0 and ec.\"Status\" = false";

            // The rows are returned untracked, so changing them does not update the database
            // unless they are attached again.
            var employeeClockIn = Context.EmployeeClockTimes.FromSqlRaw(sql).AsNoTracking().ToList();

            return employeeClockIn;
        }

        /// <summary>
        /// Lists the quantity sold per product by one employee during one shift, largest quantity
        /// first. Only non-damaged, non-staff orders dated between the shift's ClockInTime and
        /// ClockOutTime are counted.
        /// </summary>
        public List<EmployeeProductSalesModel> GetEmployeeProductSales(Guid EmployeeId, Guid ClockinId)
        {
            // The clock-in row is joined by its Id alone, and both bounds are inclusive. While
            // ClockOutTime is null the upper comparison is never true, so a shift that is still
            // open returns an empty list.
            var sql = "select P.\"Name\", SUM(SI.\"Quantity\") as \"Quantity\" from \"DocumentItems\" SI inner join \"Documents\" S on S.\"Id\" = SI.\"DocumentId\" inner join \"Products\" P on P.\"Id\" = SI.\"ProductId\" inner join \"EmployeeClockTimes\" as EC on EC.\"Id\"='" + ClockinId.ToString() + "' where S.\"Discriminator\"='SalesOrder' AND (S.\"DamagedFlag\"=false or S.\"DamagedFlag\" is null) AND (S.\"StaffFlag\"=false or S.\"StaffFlag\" is null) and  S.\"Date\"<=EC.\"ClockOutTime\" AND S.\"Date\">=EC.\"ClockInTime\"  and S.\"SalesOrder_EmployeeId\"='" + EmployeeId.ToString() + "'   GROUP BY SI.\"ProductId\", P.\"Name\" ORDER BY \"Quantity\" DESC ";

            // The rows are untracked. Results are grouped by ProductId and name, so two products
            // with the same name stay on separate rows.
            var data = Context.EmployeeProductSalesModel.FromSqlRaw(sql).AsNoTracking().ToList();

            return data;
        }
    }
}
