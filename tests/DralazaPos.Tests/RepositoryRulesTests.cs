/*
 * Tests repository rules directly against a database of their own, without the web program.
 * ModelDatabase drops and recreates that database from the EF Core model once for the class. Each
 * test seeds rows through one context and calls the repository through fresh ones. The checks
 * cover a missing id, the audit record left by deleting an order line, and the day report's
 * expense total per employee.
 */
using Dralaza.Pos.Data;
using Dralaza.Pos.Data.Repositories;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace DralazaPos.Tests
{
    /// <summary>
    /// A database of its own, built from the model, for the repositories' rules.
    /// </summary>
    public class ModelDatabase : IDisposable
    {
        /// <summary>
        /// One set of options for every context; the database name keeps it apart from the
        /// dralaza_pos database the web tests drop and recreate.
        /// </summary>
        public DbContextOptions Options { get; } = new DbContextOptionsBuilder()
            .UseNpgsql("User ID=posuser;Password=<db-password>;Host=localhost;Port=5432;Database=dralaza_pos_model_test;")
            .Options;

        public ModelDatabase()
        {
            // As Startup does: timestamps are stored without time zone.
            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
            using var context = new PosDbContext(Options);
            // EnsureDeleted then EnsureCreated builds the schema straight from the model, without
            // migrations, and clears rows from an earlier run, since Dispose leaves the database
            // in place.
            context.Database.EnsureDeleted();
            context.Database.EnsureCreated();
        }

        public PosDbContext NewContext() => new PosDbContext(Options);

        public void Dispose() { }
    }

    public class RepositoryRulesTests : IClassFixture<ModelDatabase>
    {
        private readonly ModelDatabase _db;

        public RepositoryRulesTests(ModelDatabase db)
        {
            _db = db;
        }

        [Fact]
        public void Details_of_a_missing_id_is_not_found()
        {
            // A random new Guid matches no bank, so Details must throw the not-found exception.
            var repository = new BankRepository(_db.NewContext());

            Assert.Throws<DralazaPosNotFoundException>(() => repository.Details(Guid.NewGuid()));
        }

        [Fact]
        public void Deleting_an_order_line_keeps_it_for_the_deleted_records_report()
        {
            var orderId = Guid.NewGuid();
            var lineId = Guid.NewGuid();
            // Seeding uses its own context, disposed before the repository runs, so the delete and
            // the audit read work only from what was saved.
            using (var context = _db.NewContext())
            {
                var vat = new Vat { Id = Guid.NewGuid(), Level = 20 };
                var product = new Product { Id = Guid.NewGuid(), Name = "Espresso", VatId = vat.Id };
                context.AddRange(vat, product);
                context.SalesOrders.Add(new SalesOrder { Id = orderId, Number = 7, Date = DateTime.Now });
                context.SalesOrderItems.Add(new SalesOrderItem { Id = lineId, DocumentId = orderId, ProductId = product.Id, VatId = vat.Id, Quantity = 2, PricePerUnit = 1.5 });
                context.SaveChanges();
            }

            // The delete must report success; Guid.Empty is passed as the second argument as it
            // stands.
            Assert.True(new SalesOrderItemRepository(_db.NewContext(), null).DeleteItem(lineId, Guid.Empty));

            // Read by property name, as the Excel export reads it.
            var record = Assert.Single(new AuditRepository(_db.NewContext()).AuditDeletedRecords(DateTime.Today, DateTime.Now.AddMinutes(1)));
            // The audit record's type is not named here; a property name it lacks makes
            // GetProperty return null and the test fail with an exception.
            object Field(string name) => record.GetType().GetProperty(name).GetValue(record);
            // The order's number 7, the product's name and the line's quantity 2 must all survive
            // the delete.
            Assert.Equal(7, Field("Nr"));
            Assert.Equal("Espresso", Field("Product"));
            Assert.Equal(2.0, Field("Quantity"));
        }

        [Fact]
        public void The_day_report_adds_the_expenses_of_each_shift_of_an_employee()
        {
            // Three days back, a morning shift 9 to 12 and an evening shift from 15 left open,
            // each with one expense.
            var day = DateTime.Today.AddDays(-3);
            using (var context = _db.NewContext())
            {
                var user = new User { Id = Guid.NewGuid(), UserName = "dora" };
                var employee = new Employee { Id = Guid.NewGuid(), UserId = user.Id, Name = "Dora" };
                var morning = new EmployeeClockTime { Id = Guid.NewGuid(), EmployeeId = employee.Id, ClockInTime = day.AddHours(9), ClockOutTime = day.AddHours(12), Description = "" };
                var evening = new EmployeeClockTime { Id = Guid.NewGuid(), EmployeeId = employee.Id, ClockInTime = day.AddHours(15), Description = "" };
                context.AddRange(user, employee, morning, evening,
                    new WaiterExpense { Id = Guid.NewGuid(), EmployeeClockinId = morning.Id, Date = day.AddHours(10), Amount = 5 },
                    new WaiterExpense { Id = Guid.NewGuid(), EmployeeClockinId = evening.Id, Date = day.AddHours(16), Amount = 7 });
                context.SaveChanges();
            }

            // Single with a predicate requires exactly one row for Dora, so her two shifts must be
            // folded into one employee row.
            var dora = Assert.Single(new EmployeeClockTimeRepository(_db.NewContext(), null).GetAllClocktimesForTheDay(day), e => e.EmployeeName == "Dora");

            // 5 from the morning plus 7 from the evening gives 12; taking one shift alone would
            // give 5 or 7.
            Assert.Equal(12, dora.Expenses);
        }
    }
}
