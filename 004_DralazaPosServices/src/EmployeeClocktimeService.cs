/*
 * Manages employee clock-in records for a point-of-sale back end: lookups by PIN or id,
 * field-by-field updates, clocking employees out, and printing shift and daily reports to a
 * receipt printer. Clocking out stamps the record, saves it through Update, closes the employee's
 * open sales orders (paused ones through the sales order service with a free payment, the rest
 * directly in the repository), and then prints a shift slip. Both print paths load the first POS
 * configuration to get the combo printer and currency symbol. Each registers a PrintPage handler
 * that draws a single page at fixed coordinates, and swallows any exception raised while printing.
 * Staff clock-out closes each staff clock-in's remaining orders before the repository clocks those
 * staff out.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;

namespace Dralaza.Pos.Services
{
    /// <summary>
    /// Collaborators are injected and held in readonly fields, and the service keeps no other state
    /// between calls, so each method reloads what it needs from the repositories.
    /// </summary>
    public class EmployeeClockTimeService : Contracts.IEmployeeClockTimeService
    {
        /// <summary>
        /// Serves the clock-time rows and also the report queries (product sales per shift, daily
        /// sales, daily category totals) and the country-specific clock-out call.
        /// </summary>
        private readonly IEmployeeClockTimeRepository _repository;
        private readonly IUserRepository _userRepository;
        private readonly IPosConfigurationRepository _posConfigurationRepository;
        private readonly ISalesOrderRepository _salesOrderRepository;
        /// <summary>
        /// Supplies the Localizator and LanguageCode used for every printed label and for the
        /// bad-PIN message, plus the CountryCode checked at clock-out. It is separate from the
        /// PosConfiguration entity loaded through _posConfigurationRepository, which carries the
        /// printer, currency and report flags.
        /// </summary>
        private readonly PosConfig _posConfig;
        /// <summary>
        /// Used to close orders together with a payment, as opposed to _salesOrderRepository, which
        /// only writes the order row.
        /// </summary>
        private readonly Contracts.ISalesOrderService _salesOrderService;
        private readonly Contracts.ITableTransferService _tableTransferService;
        private readonly IWaiterExpenseRepository _waiterExpensesRepository;

        public EmployeeClockTimeService(
            IEmployeeClockTimeRepository repository, 
            IUserRepository userRepository, 
            IPosConfigurationRepository posConfigurationRepository, 
            ISalesOrderRepository salesOrderRepository,
            Contracts.ISalesOrderService salesOrderService,
            Contracts.ITableTransferService tableTransferService,
            IWaiterExpenseRepository waiterExpensesRepository,
            PosConfig posConfig)
        {
            _repository = repository;
            _userRepository = userRepository;
            _posConfigurationRepository = posConfigurationRepository;
            _salesOrderRepository = salesOrderRepository;
            _salesOrderService = salesOrderService;
            _tableTransferService = tableTransferService;
            _posConfig = posConfig;
            _waiterExpensesRepository = waiterExpensesRepository;
        }

        public List<EmployeeClocktimeModel> Search()
        {
            // Passes the repository's list straight through, with no filtering or paging here.
            return _repository.GetClocktimes();
        }


        public EmployeeClocktimeModel EmployeeClocktime(string pin)
        {
            // Looks the PIN up in the repository. A null result becomes a
            // DralazaPosBadRequestException with a localized message, so callers never receive
            // null from this method.
            EmployeeClocktimeModel clocktime = _repository.GetEmployeeClockTime(pin);
            if (clocktime == null)
            {
                throw new DralazaPosBadRequestException(_posConfig.Localizator.Get("PIN-i nuk eshte i sakt", _posConfig.LanguageCode));
            }

            return clocktime;
        }

        public EmployeeClocktimeModel GetClocktimeByClId(Guid clockinId)
        {
            // Returned as is: unlike EmployeeClocktime, there is no not-found check, so callers
            // must handle a missing result themselves.
            EmployeeClocktimeModel clocktime = _repository.GetClocktimeByClId(clockinId);

            return clocktime;
        }

        public EmployeeClockTime Details(Guid id)
        {
            // Eager-loads the Employee and User navigations. PrintEmployeeInfo depends on Employee
            // being loaded to print the employee's name.
            return _repository.Details(id, g => g.Include(e => e.Employee).Include(u => u.User));
        }

        public EmployeeClockTime Create(EmployeeClockTime employeeClockTime, string pin)
        {
            // Stores the entity through the repository and returns the repository's result.
            return _repository.Create(employeeClockTime);
        }

        public EmployeeClockTime EmployeeClockout(EmployeeClockTime employeeClockTime, int filter)
        {
            // Blank default. It is what gets returned, and handed to the printer, when the guard
            // below does not pass.
            EmployeeClockTime response = new EmployeeClockTime();
            // Only acts on a stored record (non-empty Id) that has not been clocked out yet. A
            // second call for the same shift skips every step except the print attempt.
            if (employeeClockTime.Id != Guid.Empty && !employeeClockTime.ClockOutTime.HasValue)
            {
                // Uses local time, not UTC. The shift slip and its sales window later read this
                // same value.
                employeeClockTime.ClockOutTime = DateTime.Now;

                employeeClockTime.IsValid(false);

                // Update reloads the stored row and copies over the changed fields, including this
                // ClockOutTime. The response is therefore the persisted entity, with Employee and
                // User loaded.
                response = Update(employeeClockTime.Id, employeeClockTime);

                // Takes every non-closed order of the employee across all clock-ins. Unlike
                // StaffEmployeeClockout, there is no ClId or extra status filter.
                var orders = _salesOrderRepository.Search().Where(e => e.EmployeeId == employeeClockTime.EmployeeId && e.Status != DocumentStatus.Closed).ToList();

                foreach (var x in orders)
                {
                    // Paused orders go through the sales order service so they are closed together
                    // with a Free payment. Other statuses are only marked closed.
                    if (x.Status == DocumentStatus.Paused)
                    {
                        Payment p = new Payment () 
                        {
                            DocumentId = x.Id,
                            EmployeeId = x.EmployeeId,
                            TableId = x.TableId,
                            PaymentMethod = PaymentMethod.Free,
                        };

                        // Status is set before the fetch model is built, so the model handed to
                        // Close already carries Closed. SubTotal, VatAmount and Date are unwrapped
                        // with .Value, which throws InvalidOperationException if any of them is
                        // null.
                        x.Status = DocumentStatus.Closed;
                        p.StaffFlag = x.StaffFlag;
                        // The caller's filter is forwarded unchanged, and the final argument is
                        // passed as true.
                        _salesOrderService.Close(new SalesOrderFetchModel { Id = x.Id, Number = x.Number, SubTotal = x.SubTotal.Value, VatAmount = x.VatAmount.Value, Code = x.Code, Date = x.Date.Value, IssuedFiscal = x.IssuedFiscal, Status = x.Status, StaffFlag = x.StaffFlag }, p, null,filter, true);
                    } else
                    {
                        x.Status = DocumentStatus.Closed;
                        // The closed status is written straight to the repository. Then
                        // DeleteOrderWithZeroItems runs for the order's table and the employee,
                        // with the same filter and false.
                        _salesOrderRepository.Update(x);
                        _salesOrderRepository.DeleteOrderWithZeroItems(x.TableId, employeeClockTime.EmployeeId, filter, false);
                    }

                    // The deletion is keyed by employee, not by order, so the same call repeats
                    // once for each order that has a table.
                    if (x.TableId != null)
                    {
                        _tableTransferService.DeleteByEmployeeId(employeeClockTime.EmployeeId);
                    }
                }


                // The null check comes before ToUpper so a missing country code skips the branch
                // instead of throwing. ToUpper makes "al" and "AL" match alike.
                if (_posConfig.CountryCode != null)
                {
                    if (_posConfig.CountryCode.ToUpper() == "AL")
                    {
                        _repository.ApiClockOut(employeeClockTime.EmployeeId);
                    }
                }
            }

            // Printing runs only after all database work. Any exception is swallowed, so a printer
            // failure never changes the returned clock-out result.
            try
            {
                PrintEmployeeInfo(response);
            }
            catch
            {

            }

            return response;
        }

        /// <summary>
        /// Loads the stored row through Details and copies only the listed fields that differ from
        /// the input. Fields not listed, such as ClockInTime or EmployeeId, are never taken from
        /// the input. The id must exist, because a null from Details makes the first comparison
        /// throw.
        /// </summary>
        public EmployeeClockTime Update(Guid id, EmployeeClockTime employeeClockTime)
        {
            EmployeeClockTime model = Details(id);

            // Tracks whether any field differed, so an unchanged record causes no repository
            // write. The loaded model is still returned either way.
            bool isChanged = false;

            // The amounts are nullable, so != is the lifted comparison: a stored null against an
            // incoming 0 counts as a change, and null against null does not.
            if (model.HandoverAmount != employeeClockTime.HandoverAmount)
            {
                model.HandoverAmount = employeeClockTime.HandoverAmount;
                isChanged = true;
            }

            if (model.SalesAmount != employeeClockTime.SalesAmount)
            {
                model.SalesAmount = employeeClockTime.SalesAmount;
                isChanged = true;
            }

            if (model.FreeAmount != employeeClockTime.FreeAmount)
            {
                model.FreeAmount = employeeClockTime.FreeAmount;
                isChanged = true;
            }

            if (model.BankAmount != employeeClockTime.BankAmount)
            {
                model.BankAmount = employeeClockTime.BankAmount;
                isChanged = true;
            }

            if (model.PayseraAmount != employeeClockTime.PayseraAmount)
            {
                model.PayseraAmount = employeeClockTime.PayseraAmount;
                isChanged = true;
            }

            if (model.SwintoAmount != employeeClockTime.SwintoAmount)
            {
                model.SwintoAmount = employeeClockTime.SwintoAmount;
                isChanged = true;
            }

            if (model.StartingAmount != employeeClockTime.StartingAmount)
            {
                model.StartingAmount = employeeClockTime.StartingAmount;
                isChanged = true;
            }

            if (model.Expenses != employeeClockTime.Expenses)
            {
                model.Expenses = employeeClockTime.Expenses;
                isChanged = true;
            }

            if (model.Damages != employeeClockTime.Damages)
            {
                model.Damages = employeeClockTime.Damages;
                isChanged = true;
            }

            // The user id copied here is what the shift slip later uses to look up the name it
            // prints.
            if (model.UserId != employeeClockTime.UserId)
            {
                model.UserId = employeeClockTime.UserId;
                isChanged = true;
            }

            // This is the path by which the timestamp set in EmployeeClockout reaches the stored
            // row.
            if (model.ClockOutTime != employeeClockTime.ClockOutTime)
            {
                model.ClockOutTime = employeeClockTime.ClockOutTime;
                isChanged = true;
            }

            if (model.ClockTimeType != employeeClockTime.ClockTimeType)
            {
                model.ClockTimeType = employeeClockTime.ClockTimeType;
                isChanged = true;
            }

            if (model.Status != employeeClockTime.Status)
            {
                model.Status = employeeClockTime.Status;
                isChanged = true;
            }

            if (model.Description != employeeClockTime.Description)
            {
                model.Description = employeeClockTime.Description;
                isChanged = true;
            }

            if (model.DeliveryAmount != employeeClockTime.DeliveryAmount)
            {
                model.DeliveryAmount = employeeClockTime.DeliveryAmount;
                isChanged = true;
            }

            if (model.DuePaymentAmount != employeeClockTime.DuePaymentAmount)
            {
                model.DuePaymentAmount = employeeClockTime.DuePaymentAmount;
                isChanged = true;
            }

            if (model.EmployeeTip != employeeClockTime.EmployeeTip)
            {
                model.EmployeeTip = employeeClockTime.EmployeeTip;
                isChanged = true;
            }

            if (model.ServiceFee != employeeClockTime.ServiceFee)
            {
                model.ServiceFee = employeeClockTime.ServiceFee;
                isChanged = true;
            }

            // IsValid(false) runs on the merged model right before the write, the same way
            // EmployeeClockout calls it on its input.
            if (isChanged)
            {
                model.IsValid(false);
                _repository.Update(model);
            }

            return model;
        }

        /// <summary>
        /// Prints the shift slip for one clock-time record, reloading data the caller's entity may
        /// not carry. A null argument prints nothing.
        /// </summary>
        public void PrintEmployeeInfo(EmployeeClockTime employee)
        {
            if (employee != null)
            {
                // Reloads through Details so employee.Employee is populated. The print handler
                // dereferences it to draw the name.
                EmployeeClockTime model = Details(employee.Id);
                employee.Employee = model.Employee;
                // The first configuration row supplies the printer (ComboPrinter), the currency
                // symbol (Country) and the product-sales flag.
                var config = _posConfigurationRepository.Search(p => p.Include(t => t.ComboPrinter).Include(g => g.Bank).Include(c => c.Country)).FirstOrDefault();

                // Starts as an empty list so the print handler always gets a non-null list, even
                // when the flag is off.
                List<EmployeeProductSalesModel> employeeProductSales = new List<EmployeeProductSalesModel>();

                // The flag is compared with == true, so a null value counts as off.
                if (config.EmployeeClocktimeProductSales == true)
                {
                    employeeProductSales = _repository.GetEmployeeProductSales(employee.EmployeeId, employee.Id);
                }

                // Without a configured combo printer, the slip is silently not printed.
                if (config.ComboPrinter != null)
                {
                    try
                    {
                        // Print() raises PrintPage, and the handler sets HasMorePages to false.
                        // The result is exactly one page; anything drawn past the bottom of the
                        // page is lost.
                        PrintDocument printDocument = new PrintDocument();

                        printDocument.PrinterSettings.PrinterName = config.ComboPrinter.Port;
                        // The lambda captures the employee, the configuration and the product
                        // list, because PrintPage only supplies the sender and the event args.
                        printDocument.PrintPage += (sender2, e2) => printDocument_employee(sender2, e2, employee, config, employeeProductSales);
                        printDocument.Print();
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Draws the shift slip. Amounts come from the stored clock-time fields, with null read as
        /// 0. Kitchen and bar figures come from a sales aggregation over the shift's time window.
        /// </summary>
        private void printDocument_employee(object sender, PrintPageEventArgs e, EmployeeClockTime employee, PosConfiguration configuration, List<EmployeeProductSalesModel> employeeProductSales)
        {
            Font fontItem = new Font("Rubik", 11, FontStyle.Regular, GraphicsUnit.Millimeter);

            Font fontItemNotes = new Font("Rubik", 11, FontStyle.Italic, GraphicsUnit.Millimeter);

            Font fontItem2 = new Font("Rubik", 13, FontStyle.Bold, GraphicsUnit.Millimeter);
            Font fontBarcode = new Font("Rubik", 14, FontStyle.Bold, GraphicsUnit.Millimeter);

            Font fontTotal = new Font("Rubik", 24, FontStyle.Bold, GraphicsUnit.Millimeter);

            // The aggregation window runs from ClockInTime to ClockOutTime, or to the current time
            // for a shift that is still open.
            var salesTotalsByCategory = _salesOrderRepository.AggregateSalesByProductType(employee.EmployeeId, employee.Id, employee.ClockInTime, employee.ClockOutTime.HasValue ? employee.ClockOutTime.Value : DateTime.Now);

            // Stays empty when there is no UserId or when the user lookup returns null.
            var barista = "";
            
            if (employee.UserId != null)
            {
                var user = _userRepository.GetEmployeeByUserId((Guid)employee.UserId);

                barista = user != null ? user.Name : "";
            }

            // Coordinates are in page units. Most rows follow the same pattern: text, top += 25, a
            // rule, top += 5, so rows sit 30 apart, and rules span x 5 to 280.
            float top = 50;
            // title is 95, so the first rule is drawn at 85. That matches top after the +35 step
            // (50 + 35).
            float title = top + 45;
            float tab = 5;

            DateTime start_checkin = employee.ClockInTime;
            double amount_handover = employee.HandoverAmount.HasValue ? employee.HandoverAmount.Value : 0;
            double amount_expenses = employee.Expenses.HasValue ? employee.Expenses.Value : 0;
            double amount_starting = employee.StartingAmount.HasValue ? employee.StartingAmount.Value : 0;
            double amount_sales = employee.SalesAmount.HasValue ? employee.SalesAmount.Value : 0;
            double amount_bank = employee.BankAmount.HasValue ? employee.BankAmount.Value : 0;
            double amount_paysera = employee.PayseraAmount.HasValue ? employee.PayseraAmount.Value : 0;
            double amount_swinto = employee.SwintoAmount.HasValue ? employee.SwintoAmount.Value : 0;
            // The card line shows the bank amount minus the two other payment amounts read above,
            // e.g. 300 − 50 − 20 = 230. This reduced value also feeds the handover formula below.
            amount_bank = amount_bank - amount_paysera - amount_swinto;
            double amount_free = employee.FreeAmount.HasValue ? employee.FreeAmount.Value : 0;

            double amount_damages = employee.Damages.HasValue ? employee.Damages.Value : 0;

            double amount_delivery = employee.DeliveryAmount.HasValue ? employee.DeliveryAmount.Value : 0;

            double amount_duepayments = employee.DuePaymentAmount.HasValue ? employee.DuePaymentAmount.Value : 0;

            double amount_serviceFee = employee.ServiceFee.HasValue ? employee.ServiceFee.Value : 0;

            // The date and time sit at x 185 (y 30 and 50), and the employee name sits at x 5, y
            // 30.
            e.Graphics.DrawString(DateTime.Now.ToString("dd.MM.yyyy"), fontItem, System.Drawing.Brushes.Black, tab + 180, top - 20);
            e.Graphics.DrawString(DateTime.Now.ToString("HH:mm"), fontItem, System.Drawing.Brushes.Black, tab + 180, top);
            e.Graphics.DrawString(employee.Employee.Name, fontBarcode, System.Drawing.Brushes.Black, tab, top - 20);

            top = top + 35;
            e.Graphics.DrawLine(Pens.Black, tab, title - 10, 300 - 20, title - 10);
            top = top + 5;
            e.Graphics.DrawString(_posConfig.Localizator.Get("Fillimi", _posConfig.LanguageCode) + ": " + start_checkin.ToString("HH:mm    dd.MM.yyyy"), fontItem, System.Drawing.Brushes.Black, tab, top);
            top = top + 25;
            e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
            top = top + 5;
            e.Graphics.DrawString(_posConfig.Localizator.Get("Mbarimi", _posConfig.LanguageCode) + ": " + (employee.ClockOutTime.HasValue ? employee.ClockOutTime.Value.ToString("HH:mm    dd.MM.yyyy") : " "), fontItem, System.Drawing.Brushes.Black, tab, top);
            top = top + 25;
            e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
            top = top + 5;
            e.Graphics.DrawString(_posConfig.Localizator.Get("Barazuesi", _posConfig.LanguageCode) + ": " + barista, fontItem, System.Drawing.Brushes.Black, tab, top);
            top = top + 35;
            e.Graphics.DrawLine(new Pen(Color.Black, 5), tab, top, 300 - 20, top);
            top = top + 5;
            // "{0:n}" formats with two decimals and group separators from the current culture, and
            // Replace then drops ".00": 1500 becomes "1,500.00" and then "1,500", while 12.5 stays
            // "12.50". The stripping only takes effect when the culture's decimal separator is a
            // point.
            e.Graphics.DrawString(_posConfig.Localizator.Get("Avansi", _posConfig.LanguageCode) + ": " + string.Format("{0:n}", amount_starting).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, fontItem, System.Drawing.Brushes.Black, tab, top);
            top = top + 25;
            e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
            top = top + 5;
            e.Graphics.DrawString(_posConfig.Localizator.Get("Pazari", _posConfig.LanguageCode) + ": " + string.Format("{0:n}", amount_sales).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, fontItem2, System.Drawing.Brushes.Black, tab, top);
            top = top + 25;
            e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
            top = top + 5;
            // Rows drawn at x 40 in italic are the indented sub-lines listed under the sales
            // total.
            e.Graphics.DrawString(_posConfig.Localizator.Get("Me kartele", _posConfig.LanguageCode) + ": " + string.Format("{0:n}", amount_bank).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, fontItemNotes, System.Drawing.Brushes.Black, tab + 35, top);
            top = top + 25;
            e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
            top = top + 5;
            e.Graphics.DrawString(_posConfig.Localizator.Get("Pa pagese", _posConfig.LanguageCode) + ": " + string.Format("{0:n}", amount_free).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, fontItemNotes, System.Drawing.Brushes.Black, tab + 35, top);
            top = top + 25;
            e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
            top = top + 5;
            e.Graphics.DrawString(_posConfig.Localizator.Get("Borxh", _posConfig.LanguageCode) + ": " + string.Format("{0:n}", amount_duepayments).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, fontItemNotes, System.Drawing.Brushes.Black, tab + 35, top);
            top = top + 25;
            e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
            top = top + 5;
            e.Graphics.DrawString(_posConfig.Localizator.Get("Service fee", _posConfig.LanguageCode) + ": " + string.Format("{0:n}", amount_serviceFee).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, fontItemNotes, System.Drawing.Brushes.Black, tab + 35, top);
            top = top + 25;
            e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
            top = top + 5;
            // Picks the aggregated row whose Name is "1" for this line (and "0" for the next).
            // DefaultIfEmpty(0) prints 0 when no such row exists. If there are duplicates, the
            // first one wins.
            e.Graphics.DrawString(_posConfig.Localizator.Get("shank", _posConfig.LanguageCode) + ": " + string.Format("{0:n}", salesTotalsByCategory.Where(g => g.Name.Equals("1")).Select(g => g.Value).DefaultIfEmpty(0).FirstOrDefault()).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, fontItemNotes, System.Drawing.Brushes.Black, tab + 35, top);
            top = top + 25;
            e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
            top = top + 5;
            e.Graphics.DrawString(_posConfig.Localizator.Get("kuzhina", _posConfig.LanguageCode) + ": " + string.Format("{0:n}", salesTotalsByCategory.Where(g => g.Name.Equals("0")).Select(g => g.Value).DefaultIfEmpty(0).FirstOrDefault()).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, fontItemNotes, System.Drawing.Brushes.Black, tab + 35, top);
            top = top + 25;
            e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
            top = top + 5;
            e.Graphics.DrawString(_posConfig.Localizator.Get("Shpenzime", _posConfig.LanguageCode) + ": " + string.Format("{0:n}", amount_expenses).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, fontItem2, System.Drawing.Brushes.Black, tab, top);

            top = top + 25;
            e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
            top = top + 5;
            e.Graphics.DrawString(_posConfig.Localizator.Get("Demtime", _posConfig.LanguageCode) + ": " + string.Format("{0:n}", amount_damages).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, fontItem2, System.Drawing.Brushes.Black, tab, top);

            top = top + 25;
            e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
            top = top + 5;
            // This label is a literal and does not go through the Localizator.
            e.Graphics.DrawString("Delivery: " + string.Format("{0:n}", amount_delivery).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, fontItem2, System.Drawing.Brushes.Black, tab, top);

            top = top + 25;
            e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
            top = top + 5;
            // An empty string keeps a blank row so the spacing before the thick rule stays the
            // same.
            e.Graphics.DrawString("", fontItem2, System.Drawing.Brushes.Black, tab, top);

            top = top + 25;
            e.Graphics.DrawLine(new Pen(Color.Black, 5), tab, top, 300 - 20, top);
            top = top + 15;

            // The amount to hand over is the handed-over amount minus what the till should hold.
            // Whether card sales count as cash depends on IncludeBankAmountHandouts.
            double totals = 0;

            if (configuration.IncludeBankAmountHandouts == true)
            {
                // Cards counted as cash. Example: handover 900, sales 1000, starting 50, expenses
                // 100 gives 900 − (1050 − 100) = −50.
                totals = amount_handover - ((amount_sales + amount_starting) - amount_expenses);
            } else
            {
                // Cards excluded, using the reduced bank amount. With bank 200 and the same
                // numbers: 900 − (1050 − 200 − 100) = 150.
                totals = amount_handover - ((amount_sales + amount_starting - amount_bank) - amount_expenses);
            }

            e.Graphics.DrawString(_posConfig.Localizator.Get("Per dorezim", _posConfig.LanguageCode) + ": " + string.Format("{0:n}", totals).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, fontItem2, System.Drawing.Brushes.Black, tab, top);

            top = top + 35;
            e.Graphics.DrawLine(new Pen(Color.Black, 5), tab, top, 300 - 20, top);
            top = top + 10;
            e.Graphics.DrawString(_posConfig.Localizator.Get("Dorezuar", _posConfig.LanguageCode) + ": " + string.Format("{0:n}", amount_handover).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, fontItem, System.Drawing.Brushes.Black, tab, top);
            top = top + 25;
            e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
            top = top + 10;
            // A null Description concatenates as empty, so only the label prints.
            e.Graphics.DrawString(_posConfig.Localizator.Get("Komenti", _posConfig.LanguageCode) + ": " + employee.Description, fontItem, System.Drawing.Brushes.Black, tab, top);


            // Only listed when the configuration flag is on. Each product row puts the name at x 5
            // and the quantity at x 205, with rows 30 apart.
            if(configuration.EmployeeClocktimeProductSales == true)
            {
                top = top + 25;
                e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
                top = top + 25;
                e.Graphics.DrawString(_posConfig.Localizator.Get("Produktet e shitura", _posConfig.LanguageCode) + ": ", fontItem2, System.Drawing.Brushes.Black, tab, top);
                top = top + 35;

                foreach (var item in employeeProductSales)
                {
                    e.Graphics.DrawString(item.Name, fontItem, System.Drawing.Brushes.Black, tab, top);
                    e.Graphics.DrawString(string.Format("{0:n}", item.Quantity).Replace(".00", ""), fontItem, System.Drawing.Brushes.Black, tab + 200, top);
                    top = top + 25;
                    e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
                    top = top + 5;
                }
            }

            e.HasMorePages = false;   
        }

        /// <summary>
        /// Prints the daily report for the day of fromDate. Sales, category totals and per-employee
        /// rows come from repository queries. Waiter expenses are summed here over a window that
        /// starts 5.5 hours after fromDate.
        /// </summary>
        public void PrintTotalInfo(DateTime fromDate)
        {
            // For fromDate at midnight, cutLineHour is 05:30 that day and lastDayDate is 05:30 the
            // next day.
            var cutLineHour = fromDate.AddHours(5.5);
            var lastDayDate = fromDate.AddDays(1).AddHours(5.5);

            var config = _posConfigurationRepository.Search(p => p.Include(t => t.ComboPrinter).Include(g => g.Bank).Include(c => c.Country)).FirstOrDefault();

            List<EmployeeClocktimeModel> employees = _repository.GetAllClocktimesForTheDay(fromDate);

            DailyReportPrintModel totals = _repository.GetDailySales(fromDate);

            var totalCategoryTypes = _repository.GetDailySalesByCategoryType(fromDate);

            // If no row has the category, FirstOrDefault gives the default for Total's type. The
            // print handler turns a null into 0.
            var categoryKitchenTotals = (totalCategoryTypes.Where(e => e.CategoryType == (int)CategoryType.Kuzhine).Select(e => e.Total).FirstOrDefault());
            var categoryBarTotals = (totalCategoryTypes.Where(e => e.CategoryType == (int)CategoryType.Shank).Select(e => e.Total).FirstOrDefault());

            var expenses = 0.0;

            // For today, the window depends on the current time. For any other day, it is the
            // fixed cutoff-to-next-cutoff span.
            if (DateTime.Today == fromDate.Date)
            {
                // Adds the current time of day to fromDate. With a midnight fromDate, this is
                // simply the current moment. The shifted value is also what the handler prints as
                // the date.
                fromDate = fromDate.Add(DateTime.Now.TimeOfDay);

                if (fromDate >= cutLineHour)
                {
                    // Now at or after the cutoff: only a lower bound, e.g. at 10:00 everything
                    // from 05:30 today onward.
                    expenses = _waiterExpensesRepository.Search().Where(e => e.Date >= cutLineHour).Sum(e => e.Amount);
                } else
                {
                    // Before the cutoff: e.g. at 03:00 the window is 05:30 yesterday to 05:30
                    // today, both bounds inclusive.
                    expenses = _waiterExpensesRepository.Search().Where(e => e.Date <= cutLineHour && e.Date >= cutLineHour.AddDays(-1)).Sum(e => e.Amount);
                }
            } else
            {
                // A past day: from the cutoff on that day to the cutoff on the next day, both
                // inclusive.
                expenses = _waiterExpensesRepository.Search().Where(e => e.Date >= cutLineHour && e.Date <= lastDayDate).Sum(e => e.Amount);
            }

            // A missing configuration or combo printer throws inside this try, so nothing prints
            // and no error surfaces.
            try
            {
                PrintDocument printDocument = new PrintDocument();
                printDocument.PrinterSettings.PrinterName = config.ComboPrinter.Port;
                printDocument.PrintPage += (sender2, e2) => printDocument_total(sender2, e2, totals, categoryKitchenTotals, categoryBarTotals, expenses, employees, config, fromDate);
                printDocument.Print();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Draws the daily report: totals, category lines, a table of employees with their sales
        /// and expenses, and a final total net of the summed expenses.
        /// </summary>
        private void printDocument_total(object sender, PrintPageEventArgs e, DailyReportPrintModel totals, double? categoryKitchenTotals, double? categoryBarTotals, double expenses, List<EmployeeClocktimeModel> employees, PosConfiguration configuration, DateTime fromDate)
        {
            Font fontItem = new Font("Rubik", 11, FontStyle.Regular, GraphicsUnit.Millimeter);

            Font fontItemNotes = new Font("Rubik", 11, FontStyle.Italic, GraphicsUnit.Millimeter);

            Font fontItem2 = new Font("Rubik", 13, FontStyle.Bold, GraphicsUnit.Millimeter);
            Font fontItem3 = new Font("Rubik", 14, FontStyle.Bold, GraphicsUnit.Millimeter);

            Font fontTotal = new Font("Rubik", 24, FontStyle.Bold, GraphicsUnit.Millimeter);

            double amount_cards = totals.BankAmount ?? 0;
            double amount_paysera = totals.PayseraAmount ?? 0;
            double amount_swinto = totals.SwintoAmount ?? 0;
            double amount_deliveries = totals.DeliveryAmount ?? 0;

            // Replaces a null with 0 while keeping the nullable type, so the formatted line shows
            // 0 instead of an empty value.
            var categoryKitchen = categoryKitchenTotals.HasValue ? categoryKitchenTotals : 0;
            var categoryBarista = categoryBarTotals.HasValue ? categoryBarTotals : 0;

            // Applies the same reduction as the shift slip, e.g. cards 800 − 100 − 50 = 650.
            amount_cards = amount_cards - amount_paysera - amount_swinto;

            float top = 50;
            float title = top + 45;
            float tab = 5;

            // Prints the report day's date next to the current clock time.
            e.Graphics.DrawString(fromDate.ToString("dd.MM.yyyy"), fontItem, System.Drawing.Brushes.Black, tab + 180, top - 20);
            e.Graphics.DrawString(DateTime.Now.ToString("HH:mm"), fontItem, System.Drawing.Brushes.Black, tab + 180, top);
            e.Graphics.DrawString(_posConfig.Localizator.Get("Raporti ditor", _posConfig.LanguageCode), fontItem3, System.Drawing.Brushes.Black, tab, top - 20);

            top = top + 35;
            e.Graphics.DrawLine(Pens.Black, tab, title - 10, 300 - 20, title - 10);
            top = top + 5;
            // Rows follow the same text, +25, rule, +5 pattern as the shift slip, so they sit 30
            // apart.
            e.Graphics.DrawString(_posConfig.Localizator.Get("Shitje", _posConfig.LanguageCode) + ": " + string.Format("{0:n}", totals.Total).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, fontItem2, System.Drawing.Brushes.Black, tab, top);
            top = top + 25;
            e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
            top = top + 5;
            e.Graphics.DrawString(_posConfig.Localizator.Get("Shitje fiskal", _posConfig.LanguageCode) + ": " + string.Format("{0:n}", totals.Fiscal).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, fontItem, System.Drawing.Brushes.Black, tab, top);
            top = top + 25;
            e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
            top = top + 5;
            e.Graphics.DrawString(_posConfig.Localizator.Get("Shitje me kartele", _posConfig.LanguageCode) + ": " + string.Format("{0:n}", amount_cards).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, fontItem, System.Drawing.Brushes.Black, tab, top);
            top = top + 25;
            e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
            top = top + 5;
            e.Graphics.DrawString(_posConfig.Localizator.Get("Pa pagese", _posConfig.LanguageCode) + ": " + string.Format("{0:n}", totals.FreeAmount).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, fontItem, System.Drawing.Brushes.Black, tab, top);
            top = top + 25;
            e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
            top = top + 5;
            e.Graphics.DrawString(_posConfig.Localizator.Get("Borxh", _posConfig.LanguageCode) + ": " + string.Format("{0:n}", totals.DuePaymentAmount).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, fontItem, System.Drawing.Brushes.Black, tab, top);
            top = top + 25;
            e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
            top = top + 5;
            e.Graphics.DrawString(_posConfig.Localizator.Get("Service fee", _posConfig.LanguageCode) + ": " + string.Format("{0:n}", totals.ServiceFee).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, fontItem, System.Drawing.Brushes.Black, tab, top);
            top = top + 25;
            e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
            top = top + 5;
            // Uses the expenses summed in PrintTotalInfo from the waiter expense repository, not a
            // field of the daily totals.
            e.Graphics.DrawString(_posConfig.Localizator.Get("Shpenzime", _posConfig.LanguageCode) + ": " + string.Format("{0:n}", expenses).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, fontItem, System.Drawing.Brushes.Black, tab, top);
            top = top + 25;
            e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
            top = top + 5;
            e.Graphics.DrawString(_posConfig.Localizator.Get("Demtime", _posConfig.LanguageCode) + ": " + string.Format("{0:n}", totals.Damages).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, fontItem, System.Drawing.Brushes.Black, tab, top);
            top = top + 25;
            e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
            top = top + 5;
            e.Graphics.DrawString("Delivery: " + string.Format("{0:n}", amount_deliveries).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, fontItem, System.Drawing.Brushes.Black, tab, top);

            top = top + 25;
            e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
            top = top + 5;
            e.Graphics.DrawString(_posConfig.Localizator.Get("kuzhina", _posConfig.LanguageCode) + ": " + string.Format("{0:n}", categoryKitchen).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, fontItem, System.Drawing.Brushes.Black, tab, top);

            top = top + 25;
            e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
            top = top + 5;
            e.Graphics.DrawString(_posConfig.Localizator.Get("shank", _posConfig.LanguageCode) + ": " + string.Format("{0:n}", categoryBarista).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, fontItem, System.Drawing.Brushes.Black, tab, top);


            top = top + 25;
            e.Graphics.DrawLine(new Pen(Color.Black, 5), tab, top, 300 - 20, top);
            top = top + 5;
            e.Graphics.DrawString(_posConfig.Localizator.Get("Kamarierat", _posConfig.LanguageCode) + ": ", fontItem2, System.Drawing.Brushes.Black, tab, top);
            top = top + 25;
            e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
            top = top + 5;
            e.Graphics.DrawString(_posConfig.Localizator.Get("Pazari kamarierit", _posConfig.LanguageCode), fontItem, System.Drawing.Brushes.Black, tab + 100, top);
            e.Graphics.DrawString(_posConfig.Localizator.Get("Shpenzimet", _posConfig.LanguageCode), fontItem, System.Drawing.Brushes.Black, tab + 180, top);
            top = top + 25;
            e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
            top = top + 5;

            // Each employee row puts the name at x 5, sales at x 105 and expenses at x 205, with
            // rows 30 apart.
            foreach (var employee in employees)
            {
                e.Graphics.DrawString(employee.EmployeeName, fontItem, System.Drawing.Brushes.Black, tab, top);
                e.Graphics.DrawString(string.Format("{0:n}", employee.SalesAmount).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, fontItem, System.Drawing.Brushes.Black, tab + 100, top);
                e.Graphics.DrawString(string.Format("{0:n}", employee.Expenses).Replace(".00", "") + " " + configuration.Country.CurrencySymbol, fontItem, System.Drawing.Brushes.Black, tab + 200, top);
                top = top + 25;
                e.Graphics.DrawLine(Pens.Black, tab, top, 300 - 20, top);
                top = top + 5;
            }

            // After the +35 the total is drawn at top − 20, so it lands 15 units below the last
            // rule.
            top = top + 35;

            // The total is the day's sales minus the summed expenses, e.g. 2000 − 150 = 1850.
            e.Graphics.DrawString(_posConfig.Localizator.Get("Totali", _posConfig.LanguageCode) + ": "
                + string.Format("{0:n}", totals.Total - expenses).Replace(".00", "")
                + " "
                + configuration.Country.CurrencySymbol, fontItem3, System.Drawing.Brushes.Black, tab, top - 20);

            e.HasMorePages = false;
        }

        /// <summary>
        /// Closes the remaining orders of each staff clock-in through the sales order service, then
        /// clocks the staff out through the repository.
        /// </summary>
        public void StaffEmployeeClockout()
        {
            List<EmployeeClockTime> staffClockins = _repository.GetStaffClockins();

            foreach (var staffClockin in staffClockins)
            {
                // Only orders tied to this clock-in (ClId), and it leaves out Closed, Ordered and
                // Comment orders. EmployeeClockout only leaves out Closed.
                var orders = _salesOrderRepository.Search().Where(e => e.EmployeeId == staffClockin.EmployeeId && e.Status != DocumentStatus.Closed && e.Status != DocumentStatus.Ordered && e.Status != DocumentStatus.Comment && e.ClId == staffClockin.Id).ToList();

                // Every matched order is closed with a Free payment through the service, whatever
                // its status, with filter 0. SubTotal, VatAmount and Date must have values for the
                // .Value calls.
                foreach (var x in orders)
                {
                    Payment p = new Payment()
                    {
                        DocumentId = x.Id,
                        EmployeeId = x.EmployeeId,
                        TableId = x.TableId,
                        PaymentMethod = PaymentMethod.Free,
                    };

                    x.Status = DocumentStatus.Closed;
                    p.StaffFlag = x.StaffFlag;
                    _salesOrderService.Close(new SalesOrderFetchModel { Id = x.Id, Number = x.Number, SubTotal = x.SubTotal.Value, VatAmount = x.VatAmount.Value, Code = x.Code, Date = x.Date.Value, IssuedFiscal = x.IssuedFiscal, Status = x.Status, StaffFlag = x.StaffFlag }, p, null, 0, true);
                }
            }

            // Runs once, after every order of every staff clock-in has been closed.
            _repository.StaffEmployeeClockout();
        }
    }
} 
