/*
 * Adds a non-nullable boolean IsMenu column to the Products table and records the full entity
 * model as it stands once that column exists. Up adds the column and Down drops it again, so the
 * two are inverses for the schema but not for the data. BuildTargetModel is not run against the
 * database. EF Core reads it to know the model state after this step and diffs it against the live
 * model when the next migration is scaffolded. That snapshot declares every entity's scalar
 * properties, keys and indexes first, and only then their relationships, because each relationship
 * names entity types declared earlier.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Dralaza.Pos.Data;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Web.Migrations
{
    /// <summary>
    /// Binds the migration to PosDbContext, so the migrations tooling picks it up only for that
    /// context. The id string also orders migrations: they are applied in ordinal order of their
    /// ids, so the numeric prefix places this one after any migration with a smaller prefix.
    /// </summary>
    [DbContext(typeof(PosDbContext))]
    [Migration("20181127145347_ProductIsMenuFlag")]
    public class ProductIsMenuFlag : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <summary>
        /// Runs when the database is moved forward past this migration, and EF records the id in
        /// its history table so it runs only once per database.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of false is what lets this succeed on a table that already has rows:
            // PostgreSQL must fill a new NOT NULL column for them. With three existing products,
            // for example, all three come out with IsMenu = false and none are left null.
            migrationBuilder.AddColumn<bool>(
                name: "IsMenu",
                table: "Products",
                nullable: false,
                defaultValue: false);
        }

        /// <summary>
        /// Runs when the database is rolled back to an earlier migration, and it reverses only the
        /// column added in Up.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards its values. If a product had IsMenu = true and the
            // migration is reverted and reapplied, that product comes back with false from the
            // default in Up.
            migrationBuilder.DropColumn(
                name: "IsMenu",
                table: "Products");
        }

        /// <summary>
        /// The model described here has to match the context's model exactly as it stands after Up,
        /// including the new IsMenu property on Product. If it drifts, the next scaffolded
        /// migration will try to add or remove things that already match the database.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // With SerialColumn as the model-wide strategy, integer keys that are generated on add
            // map to PostgreSQL serial columns. Only the int Id keys of RoleClaim and UserClaim
            // use it, and the Guid keys are unaffected. The second annotation records the EF Core
            // version the snapshot was written with.
            modelBuilder.HasAnnotation("Npgsql:ValueGenerationStrategy", NpgsqlValueGenerationStrategy.SerialColumn).HasAnnotation("ProductVersion", "2.0.2-rtm-10011");
            // Entities are named by string rather than by CLR type so the snapshot keeps
            // describing this model even if the entity classes change later.
            modelBuilder.Entity("Dralaza.Pos.Entities.Audit", b =>
            {
                // For a Guid key marked ValueGeneratedOnAdd, EF Core creates the key value itself
                // when a new entity is added without one, instead of waiting for the database to
                // return it.
                b.Property<Guid>("Id").ValueGeneratedOnAdd();

                b.Property<Guid>("AuditEventId");

                b.Property<string>("Field");

                b.Property<string>("NewValue");

                b.Property<string>("OldValue");

                b.HasKey(new string[] { "Id" });

                // An index like this one is declared for each foreign key column. This one backs
                // the AuditEvent relationship configured further down.
                b.HasIndex(new string[] { "AuditEventId" });

                b.ToTable("Audits");
            }
            );
            // UserId is a plain string column here and takes no part in any relationship. The link
            // to User configured below runs through the nullable Guid UserId1, which is also the
            // column that gets the index.
            modelBuilder.Entity("Dralaza.Pos.Entities.AuditEvent", b =>
            {
                b.Property<Guid>("Id").ValueGeneratedOnAdd();

                b.Property<int>("Action");

                b.Property<string>("Entity");

                b.Property<Guid>("EntityId");

                b.Property<string>("UserId");

                b.Property<Guid?>("UserId1");

                b.Property<DateTime>("When");

                b.HasKey(new string[] { "Id" });

                b.HasIndex(new string[] { "UserId1" });

                b.ToTable("AuditEvents");
            }
            );
            modelBuilder.Entity("Dralaza.Pos.Entities.Bank", b =>
            {
                b.Property<Guid>("Id").ValueGeneratedOnAdd();

                b.Property<bool>("Active");

                b.Property<string>("Code");

                b.Property<string>("Logo");

                b.Property<string>("Name");

                b.HasKey(new string[] { "Id" });

                b.ToTable("Banks");
            });
            modelBuilder.Entity("Dralaza.Pos.Entities.DeliveryClient", b =>
            {
                b.Property<Guid>("Id").ValueGeneratedOnAdd();

                b.Property<string>("AdditionalRequest");

                b.Property<string>("Address");

                b.Property<string>("Name");

                b.Property<string>("Telephone");

                b.HasKey(new string[] { "Id" });

                b.ToTable("DeliveryClients");
            }
            );
            // Document is the root of a hierarchy. Payment, SalesOrder, StockChange and
            // VendorPurchase declare it as their base type below, and the Discriminator column
            // records which of these types each row belongs to.
            modelBuilder.Entity("Dralaza.Pos.Entities.Document", b =>
            {
                b.Property<Guid>("Id").ValueGeneratedOnAdd();

                b.Property<string>("Code");

                b.Property<DateTime?>("Date");

                b.Property<string>("Description");

                // The discriminator is required, because EF has to read it to decide which CLR
                // type to build for each row.
                b.Property<string>("Discriminator").IsRequired();

                b.Property<int>("Number");

                b.Property<int>("Status");

                // SubTotal and VatAmount are nullable, so a document row can exist with neither
                // amount stored.
                b.Property<double?>("SubTotal");

                b.Property<double?>("VatAmount");

                b.HasKey(new string[] { "Id" });

                b.ToTable("Documents");

                // Rows of the plain Document type carry "Document" in this column. Each derived
                // type sets its own value further down.
                b.HasDiscriminator<string>("Discriminator").HasValue("Document");
            }
            );
            // DocumentItem is also the root of a hierarchy, with SalesOrderItem and
            // VendorPurchaseItem as subtypes. Its DocumentId, ProductId and VatId are non-nullable
            // Guids, so every item must point at an existing document, product and VAT row.
            modelBuilder.Entity("Dralaza.Pos.Entities.DocumentItem", b =>
            {
                b.Property<Guid>("Id").ValueGeneratedOnAdd();

                b.Property<string>("Discriminator").IsRequired();

                b.Property<Guid>("DocumentId");

                // LastQuantity is stored next to Quantity as a separate double, and nothing in
                // this model ties the two together.
                b.Property<double>("LastQuantity");

                b.Property<double>("PricePerUnit");

                b.Property<Guid>("ProductId");

                b.Property<double>("Quantity");

                b.Property<Guid>("VatId");

                b.HasKey(new string[] { "Id" });

                b.HasIndex(new string[] { "DocumentId" });

                b.HasIndex(new string[] { "ProductId" });

                b.HasIndex(new string[] { "VatId" });

                b.ToTable("DocumentItems");

                b.HasDiscriminator<string>("Discriminator").HasValue("DocumentItem");
            }
            );
            // UserId is a required Guid here, so each employee row must reference a user. Deleted
            // and Active are both stored as separate flags.
            modelBuilder.Entity("Dralaza.Pos.Entities.Employee", b =>
            {
                b.Property<Guid>("Id").ValueGeneratedOnAdd();

                b.Property<bool>("Active");

                b.Property<string>("Address");

                b.Property<bool>("Deleted");

                b.Property<string>("Email");

                b.Property<string>("EmployeeImage");

                b.Property<string>("Name");

                b.Property<string>("PersonalNumber");

                b.Property<string>("Telephone");

                b.Property<Guid>("UserId");

                b.HasKey(new string[] { "Id" });

                b.HasIndex(new string[] { "UserId" });

                b.ToTable("Employees");
            }
            );
            // ClockOutTime and the three amounts are nullable, so a row can be saved with only
            // ClockInTime, the type and the employee set. UserId is optional here, unlike on
            // Employee.
            modelBuilder.Entity("Dralaza.Pos.Entities.EmployeeClockTime", b =>
            {
                b.Property<Guid>("Id").ValueGeneratedOnAdd();

                b.Property<DateTime>("ClockInTime");

                b.Property<DateTime?>("ClockOutTime");

                b.Property<int>("ClockTimeType");

                b.Property<string>("Description");

                b.Property<Guid>("EmployeeId");

                b.Property<double?>("HandoverAmount");

                b.Property<double?>("SalesAmount");

                b.Property<double?>("StartingAmount");

                b.Property<bool>("Status");

                b.Property<Guid?>("UserId");

                b.HasKey(new string[] { "Id" });

                b.HasIndex(new string[] { "EmployeeId" });

                b.HasIndex(new string[] { "UserId" });

                b.ToTable("EmployeeClockTimes");
            }
            );
            // Menus form a tree through the nullable ParentId. A menu with no parent sits at the
            // top, and the Parent and Children navigations are paired in the relationship section
            // below.
            modelBuilder.Entity("Dralaza.Pos.Entities.Menu", b =>
            {
                b.Property<Guid>("Id").ValueGeneratedOnAdd();

                b.Property<bool>("Active");

                b.Property<string>("Icon");

                b.Property<string>("Name");

                b.Property<int>("Order");

                b.Property<Guid?>("ParentId");

                b.HasKey(new string[] { "Id" });

                b.HasIndex(new string[] { "ParentId" });

                b.ToTable("Menus");
            }
            );
            // MenuItem links a menu to a product, and it has its own Guid key. The indexes on
            // MenuId and ProductId are not unique, so the same product can be listed more than
            // once in the same menu.
            modelBuilder.Entity("Dralaza.Pos.Entities.MenuItem", b =>
            {
                b.Property<Guid>("Id").ValueGeneratedOnAdd();

                b.Property<Guid>("MenuId");

                b.Property<Guid>("ProductId");

                b.HasKey(new string[] { "Id" });

                b.HasIndex(new string[] { "MenuId" });

                b.HasIndex(new string[] { "ProductId" });

                b.ToTable("MenuItems");
            }
            );
            // Three optional foreign keys point from here to other tables. Two of them reference
            // Printer and are told apart only by the FiscalPrinterId and NonFiscalPrinterId
            // columns. The remaining fields are boolean switches and a name.
            modelBuilder.Entity("Dralaza.Pos.Entities.PosConfiguration", b =>
            {
                b.Property<Guid>("Id").ValueGeneratedOnAdd();

                b.Property<bool>("BankCard");

                b.Property<bool>("Clocktimes");

                b.Property<Guid?>("DefaultVatId");

                b.Property<bool>("Delivery");

                b.Property<bool>("DirectOrder");
                b.Property<bool>("FiscalConfirmation");

                b.Property<Guid?>("FiscalPrinterId");

                b.Property<bool>("FreeTable");

                b.Property<bool>("KitchenPrinter");

                b.Property<string>("Name");

                b.Property<Guid?>("NonFiscalPrinterId");

                b.HasKey(new string[] { "Id" });

                b.HasIndex(new string[] { "DefaultVatId" });

                b.HasIndex(new string[] { "FiscalPrinterId" });

                b.HasIndex(new string[] { "NonFiscalPrinterId" });

                // The table name is spelled exactly as it appears, and it must stay that way for
                // the mapping to find the existing table.
                b.ToTable("PosConfiguations");
            }
            );
            modelBuilder.Entity("Dralaza.Pos.Entities.Printer", b =>
            {
                b.Property<Guid>("Id").ValueGeneratedOnAdd();

                b.Property<string>("Name");

                b.Property<string>("Port");

                b.Property<int>("PrinterType");

                b.HasKey(new string[] { "Id" });

                b.ToTable("Printers");
            }
            );
            // Product is the entity this migration touches. Its category, unit and VAT links are
            // all optional Guids, while Price, Order and ProductType are required value columns.
            modelBuilder.Entity("Dralaza.Pos.Entities.Product", b =>
            {
                b.Property<Guid>("Id").ValueGeneratedOnAdd();

                b.Property<bool>("Active");

                b.Property<Guid?>("CategoryId");

                b.Property<string>("Code");

                b.Property<bool>("Deleted");

                // This is the property the Up step creates as a column. It is a non-nullable bool,
                // which is why Up has to supply a default for rows that already exist.
                b.Property<bool>("IsMenu");

                b.Property<string>("Name");

                b.Property<int>("Order");

                b.Property<double>("Price");

                b.Property<string>("ProductImage");

                b.Property<int>("ProductType");

                b.Property<string>("Recipe");

                b.Property<bool>("StockDecrease");

                b.Property<Guid?>("UnitId");

                b.Property<Guid?>("VatId");

                b.HasKey(new string[] { "Id" });

                b.HasIndex(new string[] { "CategoryId" });

                b.HasIndex(new string[] { "UnitId" });

                b.HasIndex(new string[] { "VatId" });

                b.ToTable("Products");
            }
            );
            // ProductAddon links two Product rows, a parent and another product, with a quantity.
            // Both links are nullable and go to the same table, so the separate ParentProductId
            // and ProductId columns are what keep the two relationships apart.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductAddon", b =>
            {
                b.Property<Guid>("Id").ValueGeneratedOnAdd();

                b.Property<Guid?>("ParentProductId");

                b.Property<Guid?>("ProductId");

                b.Property<double>("Quantity");

                b.HasKey(new string[] { "Id" });

                b.HasIndex(new string[] { "ParentProductId" });

                b.HasIndex(new string[] { "ProductId" });

                b.ToTable("ProductAddons");
            }
            );
            // Categories nest through the nullable ParentId, just as menus do. MenuOrder and Order
            // are two independent integer columns.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductCategory", b =>
            {
                b.Property<Guid>("Id").ValueGeneratedOnAdd();

                b.Property<bool>("Active");

                b.Property<string>("Color");

                b.Property<bool>("Deleted");

                b.Property<int>("MenuOrder");

                b.Property<string>("Name");

                b.Property<int>("Order");

                b.Property<Guid?>("ParentId");

                b.HasKey(new string[] { "Id" });

                b.HasIndex(new string[] { "ParentId" });

                b.ToTable("ProductCategories");
            }
            );
            // This is a link table between categories and printers with its own Guid key. Both
            // foreign keys are required, and because neither index is unique the same
            // category–printer pair can be stored twice.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductCategoryPrinter", b =>
            {
                b.Property<Guid>("Id").ValueGeneratedOnAdd();

                b.Property<Guid>("PrinterId");

                b.Property<Guid>("ProductCategoryId");

                b.HasKey(new string[] { "Id" });

                b.HasIndex(new string[] { "PrinterId" });

                b.HasIndex(new string[] { "ProductCategoryId" });

                b.ToTable("ProductCategoryPrinter");
            }
            );
            // ProductItem has exactly the same shape as ProductAddon, with a nullable parent
            // product, a nullable product and a quantity, but it is kept in its own table.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductItem", b =>
            {
                b.Property<Guid>("Id").ValueGeneratedOnAdd();

                b.Property<Guid?>("ParentProductId");

                b.Property<Guid?>("ProductId");

                b.Property<double>("Quantity");

                b.HasKey(new string[] { "Id" });

                b.HasIndex(new string[] { "ParentProductId" });

                b.HasIndex(new string[] { "ProductId" });

                b.ToTable("ProductItems");
            }
            );
            // A unit can point to another unit through the nullable ParentUnitId, and
            // RelativeValue is stored beside that link as a required double.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductUnit", b =>
            {
                b.Property<Guid>("Id").ValueGeneratedOnAdd();

                b.Property<bool>("Active");

                b.Property<bool>("Deleted");

                b.Property<string>("Name");

                b.Property<Guid?>("ParentUnitId");

                b.Property<double>("RelativeValue");

                b.HasKey(new string[] { "Id" });

                b.HasIndex(new string[] { "ParentUnitId" });

                b.ToTable("ProductUnits");
            }
            );
            // This entity and the AspNet* tables that follow use the standard ASP.NET Core
            // Identity layout, keyed here by Guid.
            modelBuilder.Entity("Dralaza.Pos.Entities.Role", b =>
            {
                b.Property<Guid>("Id").ValueGeneratedOnAdd();

                // As a concurrency token, the stamp is added to the WHERE clause of updates and
                // deletes. If another writer has changed it in the meantime, no row matches and EF
                // raises a concurrency exception instead of overwriting that change.
                b.Property<string>("ConcurrencyStamp").IsConcurrencyToken();

                b.Property<string>("Name").HasMaxLength(256);

                b.Property<string>("NormalizedName").HasMaxLength(256);

                b.HasKey(new string[] { "Id" });

                // The unique index on NormalizedName lets the database reject a second role whose
                // normalized name matches an existing one.
                b.HasIndex(new string[] { "NormalizedName" })
                    .IsUnique()
                    .HasName("RoleNameIndex");
                b.ToTable("AspNetRoles");
            }
            );
            modelBuilder.Entity("Dralaza.Pos.Entities.RoleClaim", b =>
            {
                // This is an int key, unlike most of the model. Under the model-wide SerialColumn
                // strategy it becomes a serial column, and the database assigns its value on
                // insert.
                b.Property<int>("Id").ValueGeneratedOnAdd();

                b.Property<string>("ClaimType");

                b.Property<string>("ClaimValue");

                b.Property<Guid>("RoleId");

                b.HasKey(new string[] { "Id" });

                b.HasIndex(new string[] { "RoleId" });

                b.ToTable("AspNetRoleClaims");
            }
            );
            modelBuilder.Entity("Dralaza.Pos.Entities.Stock", b =>
            {
                b.Property<Guid>("Id").ValueGeneratedOnAdd();

                b.Property<Guid>("DocumentId");

                b.Property<Guid>("ProductId");

                b.Property<double>("Quantity");

                b.HasKey(new string[] { "Id" });

                b.HasIndex(new string[] { "DocumentId" });

                b.HasIndex(new string[] { "ProductId" });

                b.ToTable("Stocks");
            }
            );
            modelBuilder.Entity("Dralaza.Pos.Entities.StockChangeItem", b =>
            {
                b.Property<Guid>("Id").ValueGeneratedOnAdd();

                b.Property<Guid>("DocumentId");

                b.Property<Guid>("ProductId");

                b.Property<double>("Quantity");

                b.HasKey(new string[] { "Id" });

                b.HasIndex(new string[] { "DocumentId" });

                b.HasIndex(new string[] { "ProductId" });

                b.ToTable("StockChangeItems");
            }
            );
            modelBuilder.Entity("Dralaza.Pos.Entities.Table", b =>
            {
                b.Property<Guid>("Id").ValueGeneratedOnAdd();

                b.Property<bool>("Active");

                b.Property<bool>("Deleted");

                b.Property<int>("Height");

                b.Property<string>("Name");

                b.Property<int>("Number");

                b.Property<int>("People");

                b.Property<int>("Status");

                b.Property<Guid?>("TablePlanId");

                b.Property<int>("TableX");

                b.Property<int>("TableY");

                b.Property<int>("Width");

                b.HasKey(new string[] { "Id" });

                b.HasIndex(new string[] { "TablePlanId" });

                b.ToTable("Tables");
            }
            );
            modelBuilder.Entity("Dralaza.Pos.Entities.TablePlan", b =>
            {
                b.Property<Guid>("Id").ValueGeneratedOnAdd();

                b.Property<bool>("Active");

                b.Property<bool>("AutoOrder");

                b.Property<bool>("DefaultPlan");

                b.Property<bool>("Deleted");

                b.Property<string>("Name");

                b.HasKey(new string[] { "Id" });

                b.ToTable("TablePlans");
            }
            );
            // The user table adds Pin, PushToken, CreatedDate and Deleted to the standard Identity
            // columns. As on Role, ConcurrencyStamp guards against concurrent updates.
            modelBuilder.Entity("Dralaza.Pos.Entities.User", b =>
            {
                b.Property<Guid>("Id").ValueGeneratedOnAdd();

                b.Property<int>("AccessFailedCount");

                b.Property<string>("ConcurrencyStamp").IsConcurrencyToken();

                b.Property<DateTime?>("CreatedDate");

                b.Property<bool>("Deleted");

                b.Property<string>("Email").HasMaxLength(256);

                b.Property<bool>("EmailConfirmed");

                b.Property<bool>("LockoutEnabled");

                b.Property<DateTimeOffset?>("LockoutEnd");

                b.Property<string>("NormalizedEmail").HasMaxLength(256);

                b.Property<string>("NormalizedUserName").HasMaxLength(256);

                b.Property<string>("PasswordHash");

                b.Property<string>("PhoneNumber");

                b.Property<bool>("PhoneNumberConfirmed");

                b.Property<int>("Pin");

                b.Property<string>("PushToken");

                b.Property<string>("SecurityStamp");

                b.Property<bool>("TwoFactorEnabled");

                b.Property<string>("UserName").HasMaxLength(256);

                b.HasKey(new string[] { "Id" });

                // The email index is not unique, so two users can share a normalized email. The
                // user-name index below is unique, so two users cannot share a normalized user
                // name.
                b.HasIndex(new string[] { "NormalizedEmail" })
                    .HasName("EmailIndex");
                b.HasIndex(new string[] { "NormalizedUserName" })
                    .IsUnique()
                    .HasName("UserNameIndex");
                b.ToTable("AspNetUsers");
            }
            );
            modelBuilder.Entity("Dralaza.Pos.Entities.UserClaim", b =>
            {
                b.Property<int>("Id").ValueGeneratedOnAdd();

                b.Property<string>("ClaimType");

                b.Property<string>("ClaimValue");

                b.Property<Guid>("UserId");

                b.HasKey(new string[] { "Id" });

                b.HasIndex(new string[] { "UserId" });

                b.ToTable("AspNetUserClaims");
            }
            );
            // The key is the provider plus the provider's key, so one external login can belong to
            // only one user. A user can still have several logins.
            modelBuilder.Entity("Dralaza.Pos.Entities.UserLogin", b =>
            {
                b.Property<string>("LoginProvider");

                b.Property<string>("ProviderKey");

                b.Property<string>("ProviderDisplayName");

                b.Property<Guid>("UserId");

                b.HasKey(new string[] { "LoginProvider", "ProviderKey" });

                b.HasIndex(new string[] { "UserId" });

                b.ToTable("AspNetUserLogins");
            }
            );
            // The composite key of UserId and RoleId lets the database reject assigning the same
            // role to the same user twice.
            modelBuilder.Entity("Dralaza.Pos.Entities.UserRole", b =>
            {
                b.Property<Guid>("UserId");

                b.Property<Guid>("RoleId");

                // Id is an ordinary Guid column here and takes no part in the key. Nothing in this
                // mapping generates a value for it.
                b.Property<Guid>("Id");

                b.HasKey(new string[] { "UserId", "RoleId" });

                b.HasIndex(new string[] { "RoleId" });

                b.ToTable("AspNetUserRoles");
            }
            );
            // The three-part key allows one token per user for each provider and name pair. Saving
            // the same triple again updates that row rather than adding a new one.
            modelBuilder.Entity("Dralaza.Pos.Entities.UserToken", b =>
            {
                b.Property<Guid>("UserId");

                b.Property<string>("LoginProvider");

                b.Property<string>("Name");

                b.Property<string>("Value");

                b.HasKey(new string[] { "UserId", "LoginProvider", "Name" });

                b.ToTable("AspNetUserTokens");
            }
            );
            modelBuilder.Entity("Dralaza.Pos.Entities.Vat", b =>
            {
                b.Property<Guid>("Id").ValueGeneratedOnAdd();

                b.Property<bool>("Deleted");

                b.Property<double>("Level");

                b.HasKey(new string[] { "Id" });

                b.ToTable("Vats");
            }
            );
            modelBuilder.Entity("Dralaza.Pos.Entities.Vendor", b =>
            {
                b.Property<Guid>("Id").ValueGeneratedOnAdd();

                b.Property<bool>("Active");

                b.Property<string>("Address");

                b.Property<string>("BusinessNumber");

                b.Property<string>("ContactPerson");

                b.Property<bool>("Deleted");

                b.Property<string>("Email");

                b.Property<string>("FiscalNumber");

                b.Property<string>("Name");

                b.Property<string>("Telephone");

                b.Property<string>("Website");

                b.HasKey(new string[] { "Id" });

                b.ToTable("Vendors");
            }
            );
            // Payment is a Document subtype. Its rows carry "Payment" as the discriminator and
            // inherit Code, Number, Status and the amounts from the base.
            modelBuilder.Entity("Dralaza.Pos.Entities.Payment", b =>
            {
                b.HasBaseType("Dralaza.Pos.Entities.Document");

                b.Property<Guid?>("BankId");

                // DocumentId lets a payment point at another document, and it is separate from the
                // payment's own Id. It is nullable, so a payment can exist without one.
                b.Property<Guid?>("DocumentId");

                b.Property<Guid?>("EmployeeId");

                b.Property<int>("PaymentMethod");

                b.Property<int>("PaymentType");

                b.Property<Guid?>("TableId");

                b.HasIndex(new string[] { "BankId" });

                b.HasIndex(new string[] { "DocumentId" });

                b.HasIndex(new string[] { "EmployeeId" });

                b.HasIndex(new string[] { "TableId" });

                b.ToTable("Payment");

                // Only the value is set here. The discriminator column itself is the one already
                // declared on Document.
                b.HasDiscriminator().HasValue("Payment");
            }
            );
            // SalesOrder is a Document subtype that adds delivery, table, employee and
            // people-count columns.
            modelBuilder.Entity("Dralaza.Pos.Entities.SalesOrder", b =>
            {
                b.HasBaseType("Dralaza.Pos.Entities.Document");

                b.Property<Guid?>("DeliveryClientId");

                b.Property<string>("DeliveryLocation");

                b.Property<int>("DeliveryType");

                // Payment also declares EmployeeId, so this property is given the column
                // SalesOrder_EmployeeId to avoid a clash. A payment row keeps its employee in
                // EmployeeId, and a sales-order row keeps its employee in SalesOrder_EmployeeId.
                b.Property<Guid?>("EmployeeId")
                    .HasColumnName("SalesOrder_EmployeeId");

                b.Property<bool>("IssuedFiscal");

                b.Property<int>("NrPeople");

                // The same clash with Payment's TableId is the reason this column is renamed
                // SalesOrder_TableId.
                b.Property<Guid?>("TableId")
                    .HasColumnName("SalesOrder_TableId");

                b.HasIndex(new string[] { "DeliveryClientId" });

                b.HasIndex(new string[] { "EmployeeId" });

                b.HasIndex(new string[] { "TableId" });

                b.ToTable("SalesOrder");

                b.HasDiscriminator().HasValue("SalesOrder");
            }
            );
            // StockChange adds no columns of its own. It differs from a plain Document only by its
            // discriminator value.
            modelBuilder.Entity("Dralaza.Pos.Entities.StockChange", b =>
            {
                b.HasBaseType("Dralaza.Pos.Entities.Document");

                b.ToTable("StockChange");

                b.HasDiscriminator().HasValue("StockChange");
            });
            // VendorPurchase adds an invoice number and an optional vendor link on top of the
            // Document columns.
            modelBuilder.Entity("Dralaza.Pos.Entities.VendorPurchase", b =>
            {
                b.HasBaseType("Dralaza.Pos.Entities.Document");

                b.Property<string>("InvoiceNumber");

                b.Property<Guid?>("VendorId");

                b.HasIndex(new string[] { "VendorId" });

                b.ToTable("VendorPurchase");

                b.HasDiscriminator().HasValue("VendorPurchase");
            });
            // SalesOrderItem inherits the DocumentItem columns and also gets a required
            // SalesOrderId. That means each such item points at both a document through DocumentId
            // and a sales order through SalesOrderId.
            modelBuilder.Entity("Dralaza.Pos.Entities.SalesOrderItem", b =>
            {
                b.HasBaseType("Dralaza.Pos.Entities.DocumentItem");

                b.Property<string>("Description");

                b.Property<Guid>("SalesOrderId");

                b.HasIndex(new string[] { "SalesOrderId" });

                b.ToTable("SalesOrderItem");

                b.HasDiscriminator().HasValue("SalesOrderItem");
            });
            // VendorPurchaseItem adds no columns of its own and is told apart only by its
            // discriminator value.
            modelBuilder.Entity("Dralaza.Pos.Entities.VendorPurchaseItem", b =>
            {
                b.HasBaseType("Dralaza.Pos.Entities.DocumentItem");

                b.ToTable("VendorPurchaseItem");

                b.HasDiscriminator().HasValue("VendorPurchaseItem");
            });
            // From here on the snapshot declares the relationships. Each foreign key property
            // named below has already been declared on its entity above.
            modelBuilder.Entity("Dralaza.Pos.Entities.Audit", b =>
            {
                // With cascade delete, deleting an AuditEvent also deletes all of its Audit rows,
                // and the Audits collection on AuditEvent is the inverse navigation.
                b.HasOne("Dralaza.Pos.Entities.AuditEvent", "AuditEvent")
                    .WithMany("Audits")
                    .HasForeignKey(new string[] { "AuditEventId" })
                    .OnDelete(DeleteBehavior.Cascade);
            }
            );
            modelBuilder.Entity("Dralaza.Pos.Entities.AuditEvent", b =>
            {
                // There is no cascade here, and the key is the nullable UserId1, so an audit event
                // can have no user at all.
                b.HasOne("Dralaza.Pos.Entities.User", "User")
                    .WithMany()
                    .HasForeignKey(new string[] { "UserId1" });
            }
            );
            // Items on Document is the inverse collection, so the items of any document subtype
            // load through it.
            modelBuilder.Entity("Dralaza.Pos.Entities.DocumentItem", b =>
            {
                b.HasOne("Dralaza.Pos.Entities.Document", "Document")
                    .WithMany("Items")
                    .HasForeignKey(new string[] { "DocumentId" })
                    .OnDelete(DeleteBehavior.Cascade);

                // Product and Vat are required and cascade, so deleting a product or a VAT row
                // also deletes every DocumentItem that references it.
                b.HasOne("Dralaza.Pos.Entities.Product", "Product")
                    .WithMany()
                    .HasForeignKey(new string[] { "ProductId" })
                    .OnDelete(DeleteBehavior.Cascade);

                b.HasOne("Dralaza.Pos.Entities.Vat", "Vat")
                    .WithMany()
                    .HasForeignKey(new string[] { "VatId" })
                    .OnDelete(DeleteBehavior.Cascade);
            }
            );
            // The required UserId with cascade means deleting a user deletes that user's employee
            // rows, and through the next relationship their clock-time rows as well.
            modelBuilder.Entity("Dralaza.Pos.Entities.Employee", b =>
            {
                b.HasOne("Dralaza.Pos.Entities.User", "User")
                    .WithMany()
                    .HasForeignKey(new string[] { "UserId" })
                    .OnDelete(DeleteBehavior.Cascade);
            }
            );
            modelBuilder.Entity("Dralaza.Pos.Entities.EmployeeClockTime", b =>
            {
                b.HasOne("Dralaza.Pos.Entities.Employee", "Employee")
                    .WithMany()
                    .HasForeignKey(new string[] { "EmployeeId" })
                    .OnDelete(DeleteBehavior.Cascade);

                // The optional User link on clock times declares no cascade, unlike the Employee
                // link above it.
                b.HasOne("Dralaza.Pos.Entities.User", "User")
                    .WithMany()
                    .HasForeignKey(new string[] { "UserId" });
            }
            );
            // This self-reference gives each menu its Parent and the parent its Children. Because
            // ParentId is nullable, the relationship is optional.
            modelBuilder.Entity("Dralaza.Pos.Entities.Menu", b =>
            {
                b.HasOne("Dralaza.Pos.Entities.Menu", "Parent")
                    .WithMany("Children")
                    .HasForeignKey(new string[] { "ParentId" });
            }
            );
            modelBuilder.Entity("Dralaza.Pos.Entities.MenuItem", b =>
            {
                // Deleting a menu or a product cascades to the MenuItem rows that link them.
                b.HasOne("Dralaza.Pos.Entities.Menu", "Menu")
                    .WithMany("MenuItems")
                    .HasForeignKey(new string[] { "MenuId" })
                    .OnDelete(DeleteBehavior.Cascade);

                b.HasOne("Dralaza.Pos.Entities.Product", "Product")
                    .WithMany()
                    .HasForeignKey(new string[] { "ProductId" })
                    .OnDelete(DeleteBehavior.Cascade);
            }
            );
            // None of the three configuration links declares a cascade, and all three are
            // optional.
            modelBuilder.Entity("Dralaza.Pos.Entities.PosConfiguration", b =>
            {
                b.HasOne("Dralaza.Pos.Entities.Vat", "DefaultVat")
                    .WithMany()
                    .HasForeignKey(new string[] { "DefaultVatId" });

                // Printer has no inverse collection for either link, which is why two
                // relationships to the same type are allowed here without any ambiguity.
                b.HasOne("Dralaza.Pos.Entities.Printer", "FiscalPrinter")
                    .WithMany()
                    .HasForeignKey(new string[] { "FiscalPrinterId" });

                b.HasOne("Dralaza.Pos.Entities.Printer", "NonFiscalPrinter")
                    .WithMany()
                    .HasForeignKey(new string[] { "NonFiscalPrinterId" });
            }
            );
            // The category, unit and VAT links on Product are optional and declare no cascade,
            // unlike DocumentItem's link to Product above.
            modelBuilder.Entity("Dralaza.Pos.Entities.Product", b =>
            {
                b.HasOne("Dralaza.Pos.Entities.ProductCategory", "Category")
                    .WithMany()
                    .HasForeignKey(new string[] { "CategoryId" });

                b.HasOne("Dralaza.Pos.Entities.ProductUnit", "Unit")
                    .WithMany()
                    .HasForeignKey(new string[] { "UnitId" });

                b.HasOne("Dralaza.Pos.Entities.Vat", "Vat")
                    .WithMany()
                    .HasForeignKey(new string[] { "VatId" });
            }
            );
            // Both navigations target Product, and neither has an inverse collection on Product,
            // so a product does not expose its add-ons directly.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductAddon", b =>
            {
                b.HasOne("Dralaza.Pos.Entities.Product", "ParentProduct")
                    .WithMany()
                    .HasForeignKey(new string[] { "ParentProductId" });

                b.HasOne("Dralaza.Pos.Entities.Product", "Product")
                    .WithMany()
                    .HasForeignKey(new string[] { "ProductId" });
            }
            );
            // Category nesting pairs Parent with Children, in the same way Menu does.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductCategory", b =>
            {
                b.HasOne("Dralaza.Pos.Entities.ProductCategory", "Parent")
                    .WithMany("Children")
                    .HasForeignKey(new string[] { "ParentId" });
            }
            );
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductCategoryPrinter", b =>
            {
                b.HasOne("Dralaza.Pos.Entities.Printer", "Printer")
                    .WithMany()
                    .HasForeignKey(new string[] { "PrinterId" })
                    .OnDelete(DeleteBehavior.Cascade);

                // This relationship has no navigation on the link entity, only the
                // ProductCategoryPrinters collection on the category side. Deleting a category or
                // a printer removes its link rows.
                b.HasOne("Dralaza.Pos.Entities.ProductCategory")
                    .WithMany("ProductCategoryPrinters")
                    .HasForeignKey(new string[] { "ProductCategoryId" })
                    .OnDelete(DeleteBehavior.Cascade);
            }
            );
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductItem", b =>
            {
                // This uses the same two-link pattern to Product as ProductAddon.
                b.HasOne("Dralaza.Pos.Entities.Product", "ParentProduct")
                    .WithMany()
                    .HasForeignKey(new string[] { "ParentProductId" });

                b.HasOne("Dralaza.Pos.Entities.Product", "Product")
                    .WithMany()
                    .HasForeignKey(new string[] { "ProductId" });
            }
            );
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductUnit", b =>
            {
                // The self-reference has only the ParentUnit navigation, with no children
                // collection in the other direction.
                b.HasOne("Dralaza.Pos.Entities.ProductUnit", "ParentUnit")
                    .WithMany()
                    .HasForeignKey(new string[] { "ParentUnitId" });
            }
            );
            modelBuilder.Entity("Dralaza.Pos.Entities.RoleClaim", b =>
            {
                // No navigation exists on either side. The relationship only ties RoleId to a
                // role, and deleting the role cascades to its claims.
                b.HasOne("Dralaza.Pos.Entities.Role")
                    .WithMany()
                    .HasForeignKey(new string[] { "RoleId" })
                    .OnDelete(DeleteBehavior.Cascade);
            }
            );
            modelBuilder.Entity("Dralaza.Pos.Entities.Stock", b =>
            {
                // Stocks on Document is the inverse collection. Deleting a document or a product
                // cascades to its stock rows.
                b.HasOne("Dralaza.Pos.Entities.Document", "Document")
                    .WithMany("Stocks")
                    .HasForeignKey(new string[] { "DocumentId" })
                    .OnDelete(DeleteBehavior.Cascade);

                b.HasOne("Dralaza.Pos.Entities.Product", "Product")
                    .WithMany()
                    .HasForeignKey(new string[] { "ProductId" })
                    .OnDelete(DeleteBehavior.Cascade);
            }
            );
            modelBuilder.Entity("Dralaza.Pos.Entities.StockChangeItem", b =>
            {
                // StockChangeItem points at Document without an inverse collection, so these rows
                // are not reachable from a document the way Stocks are. Deletes still cascade.
                b.HasOne("Dralaza.Pos.Entities.Document", "Document")
                    .WithMany()
                    .HasForeignKey(new string[] { "DocumentId" })
                    .OnDelete(DeleteBehavior.Cascade);

                b.HasOne("Dralaza.Pos.Entities.Product", "Product")
                    .WithMany()
                    .HasForeignKey(new string[] { "ProductId" })
                    .OnDelete(DeleteBehavior.Cascade);
            }
            );
            modelBuilder.Entity("Dralaza.Pos.Entities.Table", b =>
            {
                // A table's plan link is optional, so a table can exist outside any plan.
                b.HasOne("Dralaza.Pos.Entities.TablePlan", "TablePlan")
                    .WithMany()
                    .HasForeignKey(new string[] { "TablePlanId" });
            }
            );
            modelBuilder.Entity("Dralaza.Pos.Entities.UserClaim", b =>
            {
                // Each of the Identity child tables, meaning claims, logins, roles and tokens,
                // cascades from its user. Deleting a user removes all of them.
                b.HasOne("Dralaza.Pos.Entities.User")
                    .WithMany()
                    .HasForeignKey(new string[] { "UserId" })
                    .OnDelete(DeleteBehavior.Cascade);
            }
            );
            modelBuilder.Entity("Dralaza.Pos.Entities.UserLogin", b =>
            {
                b.HasOne("Dralaza.Pos.Entities.User")
                    .WithMany()
                    .HasForeignKey(new string[] { "UserId" })
                    .OnDelete(DeleteBehavior.Cascade);
            }
            );
            modelBuilder.Entity("Dralaza.Pos.Entities.UserRole", b =>
            {
                // Both sides of the role assignment cascade, so deleting either the role or the
                // user removes the UserRole row.
                b.HasOne("Dralaza.Pos.Entities.Role")
                    .WithMany()
                    .HasForeignKey(new string[] { "RoleId" })
                    .OnDelete(DeleteBehavior.Cascade);

                b.HasOne("Dralaza.Pos.Entities.User")
                    .WithMany()
                    .HasForeignKey(new string[] { "UserId" })
                    .OnDelete(DeleteBehavior.Cascade);
            }
            );
            modelBuilder.Entity("Dralaza.Pos.Entities.UserToken", b =>
            {
                b.HasOne("Dralaza.Pos.Entities.User")
                    .WithMany()
                    .HasForeignKey(new string[] { "UserId" })
                    .OnDelete(DeleteBehavior.Cascade);
            }
            );
            // All four payment links are optional and declare no cascade.
            modelBuilder.Entity("Dralaza.Pos.Entities.Payment", b =>
            {
                b.HasOne("Dralaza.Pos.Entities.Bank", "Bank")
                    .WithMany()
                    .HasForeignKey(new string[] { "BankId" });

                // Here Payment, which is itself a Document, references another Document through
                // DocumentId with no inverse collection. This link is separate from the Items and
                // Stocks collections of either document.
                b.HasOne("Dralaza.Pos.Entities.Document", "Document")
                    .WithMany()
                    .HasForeignKey(new string[] { "DocumentId" });

                b.HasOne("Dralaza.Pos.Entities.Employee", "Employee")
                    .WithMany()
                    .HasForeignKey(new string[] { "EmployeeId" });

                b.HasOne("Dralaza.Pos.Entities.Table", "Table")
                    .WithMany()
                    .HasForeignKey(new string[] { "TableId" });
            }
            );
            modelBuilder.Entity("Dralaza.Pos.Entities.SalesOrder", b =>
            {
                // The sales-order links use the properties declared above. The Employee and Table
                // links resolve to the renamed SalesOrder_* columns, not to Payment's columns of
                // the same name.
                b.HasOne("Dralaza.Pos.Entities.DeliveryClient", "DeliveryClient")
                    .WithMany()
                    .HasForeignKey(new string[] { "DeliveryClientId" });

                b.HasOne("Dralaza.Pos.Entities.Employee", "Employee")
                    .WithMany()
                    .HasForeignKey(new string[] { "EmployeeId" });

                b.HasOne("Dralaza.Pos.Entities.Table", "Table")
                    .WithMany()
                    .HasForeignKey(new string[] { "TableId" });
            }
            );
            modelBuilder.Entity("Dralaza.Pos.Entities.VendorPurchase", b =>
            {
                b.HasOne("Dralaza.Pos.Entities.Vendor", "Vendor")
                    .WithMany()
                    .HasForeignKey(new string[] { "VendorId" });
            }
            );
            modelBuilder.Entity("Dralaza.Pos.Entities.SalesOrderItem", b =>
            {
                // SalesOrderItems on SalesOrder is the inverse collection, and deleting a sales
                // order cascades to these items. This happens in addition to the DocumentId
                // cascade inherited from DocumentItem.
                b.HasOne("Dralaza.Pos.Entities.SalesOrder", "SalesOrder")
                    .WithMany("SalesOrderItems")
                    .HasForeignKey(new string[] { "SalesOrderId" })
                    .OnDelete(DeleteBehavior.Cascade);
            });
        }
    }
}
