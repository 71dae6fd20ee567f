/*
 * Describes the whole EF Core model of PosDbContext as mapped to PostgreSQL through Npgsql. It
 * covers every entity type with its columns and column types, keys, indexes and tables, the
 * table-per-hierarchy layouts of Document and DocumentItem, the relationships with their delete
 * rules, and seed rows for Language. BuildModel makes three passes over the same ModelBuilder:
 * columns, keys and tables first, then foreign keys with reference navigations, then collection
 * navigations on the principal side. EF Core migrations compare this model with the current
 * DbContext model when a new migration is added, so any change here alters what that next
 * migration contains.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    partial class PosDbContextModelSnapshot : ModelSnapshot
    {
        /// <summary>
        /// Entities and relationships are named by full type-name strings rather than typeof, so
        /// each block describes columns by name and CLR type only. Any entity in this method that
        /// has no HasKey call declares no key, so its Id-like columns are plain values with no
        /// uniqueness and no value generation.
        /// </summary>
        protected override void BuildModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // The MaxIdentifierLength annotation of 63 matches PostgreSQL's identifier limit; EF
            // Core shortens table, key, index and constraint names it builds that would be longer,
            // so the server does not cut them itself.
            modelBuilder
                .HasAnnotation("ProductVersion", "8.0.34")
                .HasAnnotation("Relational:MaxIdentifierLength", 63);

            // Makes identity columns (generated by default as identity) the value-generation
            // strategy for integer keys marked ValueGeneratedOnAdd; in this model that affects the
            // int Ids of RoleClaim and UserClaim, while the many uuid keys are untouched.
            NpgsqlModelBuilderExtensions.UseIdentityByDefaultColumns(modelBuilder);

            // A flat row shape with no key: Id, ItemId and ProductId are ordinary uuid columns
            // here, not a primary key or foreign keys.
            modelBuilder.Entity("Dralaza.Pos.Data.MessageBroker.Models.OrderSyncModelFlat", b =>
                {
                    // Guid? maps to a nullable uuid column. Non-nullable Guid, DateTime, bool, int
                    // and double properties map to NOT NULL columns, except in table-per-hierarchy
                    // subtypes further down. Because of #nullable disable, string properties are
                    // nullable text unless IsRequired is set.
                    b.Property<Guid?>("BankId")
                        .HasColumnType("uuid");

                    // timestamp without time zone stores the wall-clock value with no offset, so
                    // the Kind of a saved DateTime is not kept and values read back carry no zone
                    // information.
                    b.Property<DateTime>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<bool>("IsFree")
                        .HasColumnType("boolean");

                    b.Property<Guid>("ItemId")
                        .HasColumnType("uuid");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<int?>("OrderNumber")
                        .HasColumnType("integer");

                    // double precision is an 8-byte binary floating-point column, the same format
                    // as C# double, so values round-trip exactly as the code holds them.
                    b.Property<double>("Price")
                        .HasColumnType("double precision");

                    b.Property<Guid>("ProductId")
                        .HasColumnType("uuid");

                    b.Property<double>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<double>("Vat")
                        .HasColumnType("double precision");

                    b.ToTable("OrderSyncModelFlat");
                });

            // Field-level change record: one row per changed Field with its OldValue and NewValue
            // as text, tied to an AuditEvent.
            modelBuilder.Entity("Dralaza.Pos.Entities.Audit", b =>
                {
                    // ValueGeneratedOnAdd on the uuid key lets EF Core produce the key value when
                    // a new Audit is added, instead of leaving it to the caller.
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    // Required link to AuditEvent; the relationship pass below makes it cascade,
                    // so deleting an AuditEvent removes all of its Audit rows.
                    b.Property<Guid>("AuditEventId")
                        .HasColumnType("uuid");

                    b.Property<string>("Field")
                        .HasColumnType("text");

                    b.Property<string>("NewValue")
                        .HasColumnType("text");

                    b.Property<string>("OldValue")
                        .HasColumnType("text");

                    b.HasKey("Id");

                    // Foreign-key columns get an index by EF Core convention; most HasIndex calls
                    // in this method, including this one, back a relationship declared in the
                    // second pass.
                    b.HasIndex("AuditEventId");

                    b.ToTable("Audits");
                });

            // Groups Audit rows for one change: the Entity name as text, the EntityId of the
            // changed row, an integer Action and the time When.
            modelBuilder.Entity("Dralaza.Pos.Entities.AuditEvent", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<int>("Action")
                        .HasColumnType("integer");

                    b.Property<string>("Entity")
                        .HasColumnType("text");

                    b.Property<Guid>("EntityId")
                        .HasColumnType("uuid");

                    // UserId is free text with no foreign key, while the User relationship below
                    // runs through the separate nullable uuid UserId1. Code that follows
                    // AuditEvent.User therefore reads UserId1, not this column.
                    b.Property<string>("UserId")
                        .HasColumnType("text");

                    b.Property<Guid?>("UserId1")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("When")
                        .HasColumnType("timestamp without time zone");

                    b.HasKey("Id");

                    // Index backing the optional User relationship on UserId1.
                    b.HasIndex("UserId1");

                    b.ToTable("AuditEvents");
                });

            // Reference table of banks, with an optional Country; Document and PosConfiguration
            // each point at it through a nullable BankId.
            modelBuilder.Entity("Dralaza.Pos.Entities.Bank", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<bool>("Active")
                        .HasColumnType("boolean");

                    // Code, Logo and Name are unconstrained text: no length limit and no unique
                    // index, so duplicate bank codes are allowed by the database.
                    b.Property<string>("Code")
                        .HasColumnType("text");

                    b.Property<Guid?>("CountryId")
                        .HasColumnType("uuid");

                    b.Property<string>("Logo")
                        .HasColumnType("text");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.HasKey("Id");

                    // Backs the optional Country relationship declared in the second pass.
                    b.HasIndex("CountryId");

                    b.ToTable("Banks");
                });

            // Client has no relationships in this model; CardNumber, Code and PhoneNumber are free
            // text with no unique index, so the database allows two clients with the same card
            // number.
            modelBuilder.Entity("Dralaza.Pos.Entities.Client", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<bool>("Active")
                        .HasColumnType("boolean");

                    // BirthDate is stored as text, not as a date type, so PostgreSQL applies no
                    // date validation or date ordering to it.
                    b.Property<string>("BirthDate")
                        .HasColumnType("text");

                    b.Property<string>("CardNumber")
                        .HasColumnType("text");

                    b.Property<string>("Code")
                        .HasColumnType("text");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<string>("PhoneNumber")
                        .HasColumnType("text");

                    // Nullable double; a client with no value reads back as null rather than 0.
                    b.Property<double?>("Sale")
                        .HasColumnType("double precision");

                    b.HasKey("Id");

                    b.ToTable("Clients");
                });

            // Report row shape with its own table name but no key; every column, Id included, is
            // nullable.
            modelBuilder.Entity("Dralaza.Pos.Entities.ClientCardReport", b =>
                {
                    b.Property<string>("CardNumber")
                        .HasColumnType("text");

                    b.Property<string>("ClientCode")
                        .HasColumnType("text");

                    b.Property<string>("ClientName")
                        .HasColumnType("text");

                    b.Property<string>("Code")
                        .HasColumnType("text");

                    b.Property<DateTime?>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<double?>("Discount")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("PaymentMethod")
                        .HasColumnType("text");

                    b.Property<double?>("SubTotal")
                        .HasColumnType("double precision");

                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.Property<int?>("TotalOrders")
                        .HasColumnType("integer");

                    b.Property<double?>("VatAmount")
                        .HasColumnType("double precision");

                    b.ToTable("ClientCardReport");
                });

            // Single nullable Total and no key; a row with no total reads back as null.
            modelBuilder.Entity("Dralaza.Pos.Entities.ClientCardTotalReport", b =>
                {
                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("ClientCardTotalReport");
                });

            // Two columns, Id and Name, with no key; Id is not unique here.
            modelBuilder.Entity("Dralaza.Pos.Entities.ClockedinEmployee", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.ToTable("ClockedinEmployee");
                });

            // No key; IntegrationResponseId and SpotId are text and Total is a nullable double.
            modelBuilder.Entity("Dralaza.Pos.Entities.CloseOrderModel", b =>
                {
                    b.Property<string>("IntegrationResponseId")
                        .HasColumnType("text");

                    b.Property<string>("SpotId")
                        .HasColumnType("text");

                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("CloseOrderModel");
                });

            // Combo row shape with no key. CategoryOrder, ComboPrice, IsDynamicCombo,
            // ItemProductVatId, ProductItemId and Quantity are non-nullable, so a row read into
            // this type must supply non-null values for them or EF Core fails while reading it.
            modelBuilder.Entity("Dralaza.Pos.Entities.ComboFetchFlatModel", b =>
                {
                    b.Property<Guid?>("CategoryId")
                        .HasColumnType("uuid");

                    b.Property<string>("CategoryName")
                        .HasColumnType("text");

                    b.Property<int>("CategoryOrder")
                        .HasColumnType("integer");

                    b.Property<double>("ComboPrice")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("Id")
                        .HasColumnType("uuid");

                    // IsCombo and IsMultiCombo are nullable here, while IsDynamicCombo just above
                    // is not; a missing IsCombo reads as null rather than false.
                    b.Property<bool?>("IsCombo")
                        .HasColumnType("boolean");

                    b.Property<bool>("IsDynamicCombo")
                        .HasColumnType("boolean");

                    b.Property<bool?>("IsMultiCombo")
                        .HasColumnType("boolean");

                    b.Property<string>("ItemProductName")
                        .HasColumnType("text");

                    b.Property<Guid>("ItemProductVatId")
                        .HasColumnType("uuid");

                    b.Property<bool?>("LockQuantity")
                        .HasColumnType("boolean");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<Guid?>("ParentProductId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("PreselectedProductId")
                        .HasColumnType("uuid");

                    b.Property<double?>("PreselectedQuantity")
                        .HasColumnType("double precision");

                    b.Property<double?>("Price")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("ProductId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("ProductItemId")
                        .HasColumnType("uuid");

                    b.Property<int?>("ProductItemOrder")
                        .HasColumnType("integer");

                    b.Property<double>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("VatId")
                        .HasColumnType("uuid");

                    b.ToTable("ComboFetchFlatModel");
                });

            // Item row shape with no key; all columns except the text ones and ItemLastUpdated are
            // non-nullable, so each must have a value in every row read into it.
            modelBuilder.Entity("Dralaza.Pos.Entities.ComboParentItemsFetchModel", b =>
                {
                    b.Property<Guid>("ComboParentId")
                        .HasColumnType("uuid");

                    b.Property<string>("Description")
                        .HasColumnType("text");

                    b.Property<Guid>("DocumentId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    // IndexNumber is a double, so it can hold fractional positions such as 1.5
                    // between two items; the same type is used by SalesOrderItem and
                    // DisplayScreenOrderItem.
                    b.Property<double>("IndexNumber")
                        .HasColumnType("double precision");

                    b.Property<bool>("IsComboItem")
                        .HasColumnType("boolean");

                    b.Property<bool>("IsPrinted")
                        .HasColumnType("boolean");

                    b.Property<DateTime?>("ItemLastUpdated")
                        .HasColumnType("timestamp without time zone");

                    b.Property<double>("LastQuantity")
                        .HasColumnType("double precision");

                    b.Property<double>("LastUpdatedQuantity")
                        .HasColumnType("double precision");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<double>("PricePerUnit")
                        .HasColumnType("double precision");

                    b.Property<Guid>("ProductId")
                        .HasColumnType("uuid");

                    b.Property<double>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<Guid>("VatId")
                        .HasColumnType("uuid");

                    b.ToTable("ComboParentItemsFetchModel");
                });

            // Reference table of countries with currency details; Bank, FiscalPrinterType,
            // Language and PosConfiguration each point at it through an optional CountryId.
            modelBuilder.Entity("Dralaza.Pos.Entities.Country", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<string>("Code")
                        .HasColumnType("text");

                    b.Property<string>("Currency")
                        .HasColumnType("text");

                    b.Property<string>("CurrencyCode")
                        .HasColumnType("text");

                    b.Property<string>("CurrencySymbol")
                        .HasColumnType("text");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.HasKey("Id");

                    b.ToTable("Countries");
                });

            // Declares no key, yet the relationship pass makes it the dependent side of two
            // optional links, to ReservationClient and to Reservation, backed by the two indexes
            // below.
            modelBuilder.Entity("Dralaza.Pos.Entities.CreateReservationModel", b =>
                {
                    b.Property<Guid?>("ReservationClientId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("ReservationId")
                        .HasColumnType("uuid");

                    // Maps to a PostgreSQL text[] array column; table ids travel as strings here,
                    // not as uuid values, and the database does not check them against Tables.
                    b.Property<string[]>("ReservationTableIds")
                        .HasColumnType("text[]");

                    b.HasIndex("ReservationClientId");

                    b.HasIndex("ReservationId");

                    b.ToTable("CreateReservationModel");
                });

            // Category totals with no key; CategoryType is a required integer and Total is
            // nullable.
            modelBuilder.Entity("Dralaza.Pos.Entities.DailyReportCategoryTypeSalesModel", b =>
                {
                    b.Property<int>("CategoryType")
                        .HasColumnType("integer");

                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("DailyReportCategoryTypeSalesModel");
                });

            // Daily summary row with no key; every amount is a nullable double, so a missing
            // amount reads as null, not 0.
            modelBuilder.Entity("Dralaza.Pos.Entities.DailyReportPrintModel", b =>
                {
                    b.Property<double?>("BankAmount")
                        .HasColumnType("double precision");

                    b.Property<double?>("BarAmount")
                        .HasColumnType("double precision");

                    b.Property<double?>("Damages")
                        .HasColumnType("double precision");

                    b.Property<double?>("DeliveryAmount")
                        .HasColumnType("double precision");

                    b.Property<double?>("DuePaymentAmount")
                        .HasColumnType("double precision");

                    b.Property<double?>("Fiscal")
                        .HasColumnType("double precision");

                    b.Property<double?>("FreeAmount")
                        .HasColumnType("double precision");

                    b.Property<double?>("KitchenAmount")
                        .HasColumnType("double precision");

                    b.Property<double?>("PayseraAmount")
                        .HasColumnType("double precision");

                    b.Property<double?>("ServiceFee")
                        .HasColumnType("double precision");

                    b.Property<double?>("SwintoAmount")
                        .HasColumnType("double precision");

                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("DailyReportPrintModel");
                });

            // Keyless single-column shape. Column names equal the property names, and EF Core
            // quotes identifiers for PostgreSQL, so mixed-case names such as Name must be quoted
            // in raw SQL, while this lowercase data_directory can be written bare.
            modelBuilder.Entity("Dralaza.Pos.Entities.DataDirectoryPGSQL", b =>
                {
                    b.Property<string>("data_directory")
                        .HasColumnType("text");

                    b.ToTable("DataDirectoryPGSQL");
                });

            // Delivery customer record; SalesOrder points at it through an optional
            // DeliveryClientId, so deleting one is blocked by the database while untracked orders
            // still reference it.
            modelBuilder.Entity("Dralaza.Pos.Entities.DeliveryClient", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<string>("AdditionalRequest")
                        .HasColumnType("text");

                    b.Property<string>("Address")
                        .HasColumnType("text");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<string>("Telephone")
                        .HasColumnType("text");

                    b.HasKey("Id");

                    b.ToTable("DeliveryClients");
                });

            // Per-delivery-client totals with no key; Id, OrdersTotal and Total are all nullable.
            modelBuilder.Entity("Dralaza.Pos.Entities.DeliveryClientReportModel", b =>
                {
                    b.Property<string>("Address")
                        .HasColumnType("text");

                    b.Property<Guid?>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<int?>("OrdersTotal")
                        .HasColumnType("integer");

                    b.Property<string>("Telephone")
                        .HasColumnType("text");

                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("DeliveryClientReportModel");
                });

            // Delivery row shape with no key; Date, Id and Total must be non-null in every row
            // read into it, while the delivery fields are nullable.
            modelBuilder.Entity("Dralaza.Pos.Entities.DeliveryReportModel", b =>
                {
                    b.Property<string>("Code")
                        .HasColumnType("text");

                    b.Property<DateTime>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<bool?>("DeliveryCompleted")
                        .HasColumnType("boolean");

                    b.Property<string>("DeliveryCompletedText")
                        .HasColumnType("text");

                    b.Property<Guid?>("DeliveryEmployeeId")
                        .HasColumnType("uuid");

                    b.Property<string>("DeliveryEmployeeName")
                        .HasColumnType("text");

                    b.Property<int?>("DeliveryType")
                        .HasColumnType("integer");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<double>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("DeliveryReportModel");
                });

            // Single nullable Total with no key.
            modelBuilder.Entity("Dralaza.Pos.Entities.DeliveryReportTotalsModel", b =>
                {
                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("DeliveryReportTotalsModel");
                });

            // A display device (DeviceId as text); ProductCategoryDisplay rows link categories to
            // it, and deleting a Display cascades to those links.
            modelBuilder.Entity("Dralaza.Pos.Entities.Display", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<string>("DeviceId")
                        .HasColumnType("text");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.HasKey("Id");

                    b.ToTable("Displays");
                });

            // Keyed table whose DocumentId, DocumentItemId, EmployeeId, ProductId, ParentId,
            // ComboParentId and TableId are plain uuid columns with no foreign key or index. The
            // database neither checks them nor removes these rows when the referenced rows go
            // away.
            modelBuilder.Entity("Dralaza.Pos.Entities.DisplayScreenOrderItem", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<string>("Code")
                        .HasColumnType("text");

                    b.Property<Guid?>("ComboParentId")
                        .HasColumnType("uuid");

                    b.Property<string>("Comment")
                        .HasColumnType("text");

                    // Consolidated is required while ConsolidatedTime is nullable, so a row can be
                    // unconsolidated with a null time.
                    b.Property<bool>("Consolidated")
                        .HasColumnType("boolean");

                    b.Property<DateTime?>("ConsolidatedTime")
                        .HasColumnType("timestamp without time zone");

                    b.Property<DateTime>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<int>("DeliveryType")
                        .HasColumnType("integer");

                    b.Property<Guid>("DocumentId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("DocumentItemId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("EmployeeId")
                        .HasColumnType("uuid");

                    // Double IndexNumber, as on SalesOrderItem, so fractional ordering positions
                    // fit.
                    b.Property<double>("IndexNumber")
                        .HasColumnType("double precision");

                    b.Property<bool>("IsStaff")
                        .HasColumnType("boolean");

                    b.Property<Guid?>("ParentId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("ProductId")
                        .HasColumnType("uuid");

                    // PropotionQuantity and Quantity are both required doubles; the property name
                    // is spelled as the column is, and raw SQL must use that spelling.
                    b.Property<double>("PropotionQuantity")
                        .HasColumnType("double precision");

                    b.Property<double>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<string>("SourceDeviceId")
                        .HasColumnType("text");

                    // Status and DeliveryType are stored as integers; the meaning of each number
                    // is set outside this model.
                    b.Property<int>("Status")
                        .HasColumnType("integer");

                    b.Property<Guid?>("TableId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("UpdatedDate")
                        .HasColumnType("timestamp without time zone");

                    b.HasKey("Id");

                    b.ToTable("DisplayScreenOrderItems");
                });

            // One required uuid column with no key and no foreign key.
            modelBuilder.Entity("Dralaza.Pos.Entities.DoNotPrintProductIdsModel", b =>
                {
                    b.Property<Guid>("PreselectedProductId")
                        .HasColumnType("uuid");

                    b.ToTable("DoNotPrintProductIdsModel");
                });

            // Base of a table-per-hierarchy. Document, Payment, SalesOrder, StockChange and
            // VendorPurchase rows all live in Documents and are told apart by the Discriminator
            // column.
            modelBuilder.Entity("Dralaza.Pos.Entities.Document", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<Guid?>("BankId")
                        .HasColumnType("uuid");

                    // ClId is a plain nullable uuid with no foreign key or index.
                    b.Property<Guid?>("ClId")
                        .HasColumnType("uuid");

                    b.Property<string>("Code")
                        .HasColumnType("text");

                    b.Property<bool?>("DamagedFlag")
                        .HasColumnType("boolean");

                    b.Property<DateTime?>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("Description")
                        .HasColumnType("text");

                    b.Property<string>("DeviceId")
                        .HasColumnType("text");

                    // Required and at most 21 characters. The longest discriminator value in this
                    // model is VendorPurchaseItem at 18 characters, so a new subtype name longer
                    // than 21 would need this column widened.
                    b.Property<string>("Discriminator")
                        .IsRequired()
                        .HasMaxLength(21)
                        .HasColumnType("character varying(21)");

                    b.Property<string>("FiscalId")
                        .HasColumnType("text");

                    b.Property<string>("IntegrationResponseId")
                        .HasColumnType("text");

                    b.Property<DateTime?>("LastUpdated")
                        .HasColumnType("timestamp without time zone");

                    // Number is a required integer with no unique index, so the database itself
                    // does not stop two documents sharing a number.
                    b.Property<int>("Number")
                        .HasColumnType("integer");

                    b.Property<DateTime?>("SalesDay")
                        .HasColumnType("timestamp without time zone");

                    b.Property<bool?>("StaffFlag")
                        .HasColumnType("boolean");

                    b.Property<int>("Status")
                        .HasColumnType("integer");

                    b.Property<double?>("SubTotal")
                        .HasColumnType("double precision");

                    // SubTotal and VatAmount are nullable doubles stored on the base row and
                    // shared by every document type.
                    b.Property<double?>("VatAmount")
                        .HasColumnType("double precision");

                    b.HasKey("Id");

                    // Backs the optional Bank link, which applies to rows of every type in the
                    // hierarchy.
                    b.HasIndex("BankId");

                    b.ToTable("Documents");

                    // Rows created as the base Document type itself get Discriminator "Document".
                    b.HasDiscriminator().HasValue("Document");

                    // Table-per-hierarchy: subtype properties become extra columns of Documents
                    // that hold NULL for rows of other types, so a non-nullable subtype property
                    // such as Payment.NoVat is a nullable column in the database.
                    b.UseTphMappingStrategy();
                });

            // Keyed record of document lines with price and quantity; DocumentId, ProductId and
            // the employee ids are plain uuid columns with no foreign keys, so these rows outlive
            // the documents they name.
            modelBuilder.Entity("Dralaza.Pos.Entities.DocumentAudit", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<DateTime>("DeletedDate")
                        .HasColumnType("timestamp without time zone");

                    // DocumentEditEmployeeID ends in capital ID, unlike the other id columns; the
                    // column name follows the property exactly.
                    b.Property<Guid>("DocumentEditEmployeeID")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("DocumentEmployeeId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("DocumentId")
                        .HasColumnType("uuid");

                    b.Property<int?>("Nr")
                        .HasColumnType("integer");

                    b.Property<DateTime?>("OrderDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<double>("Price")
                        .HasColumnType("double precision");

                    b.Property<Guid>("ProductId")
                        .HasColumnType("uuid");

                    b.Property<double>("Quantity")
                        .HasColumnType("double precision");

                    b.HasKey("Id");

                    b.ToTable("DocumentAudits");
                });

            // Base of the second table-per-hierarchy: DocumentItem, SalesOrderItem and
            // VendorPurchaseItem rows share DocumentItems, told apart by Discriminator.
            modelBuilder.Entity("Dralaza.Pos.Entities.DocumentItem", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    // Same 21-character required discriminator as Documents; values here are
                    // DocumentItem, SalesOrderItem and VendorPurchaseItem.
                    b.Property<string>("Discriminator")
                        .IsRequired()
                        .HasMaxLength(21)
                        .HasColumnType("character varying(21)");

                    // DocumentId, ProductId and VatId are required. The relationship pass makes
                    // all three cascade, so deleting a Document, a Product or a Vat row deletes
                    // every item that references it.
                    b.Property<Guid>("DocumentId")
                        .HasColumnType("uuid");

                    b.Property<double>("LastQuantity")
                        .HasColumnType("double precision");

                    b.Property<DateTime?>("LastUpdated")
                        .HasColumnType("timestamp without time zone");

                    // LastQuantity and LastUpdatedQuantity are non-nullable doubles next to a
                    // nullable LastUpdated, so an item with no update time still stores both
                    // quantities.
                    b.Property<double>("LastUpdatedQuantity")
                        .HasColumnType("double precision");

                    b.Property<double>("PricePerUnit")
                        .HasColumnType("double precision");

                    b.Property<Guid>("ProductId")
                        .HasColumnType("uuid");

                    b.Property<double>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<Guid>("VatId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    // The three indexes back the Document, Product and Vat foreign keys.
                    b.HasIndex("DocumentId");

                    b.HasIndex("ProductId");

                    b.HasIndex("VatId");

                    b.ToTable("DocumentItems");

                    b.HasDiscriminator().HasValue("DocumentItem");

                    // Table-per-hierarchy for items; SalesOrderItem's extra columns are NULL on
                    // VendorPurchaseItem rows.
                    b.UseTphMappingStrategy();
                });

            // Keyless totals shape whose properties start lowercase, so the column names are
            // lowercase too; the table name is the plural EmplooyeExpensesModels.
            modelBuilder.Entity("Dralaza.Pos.Entities.EmplooyeExpensesModel", b =>
                {
                    b.Property<double>("budgetAmount")
                        .HasColumnType("double precision");

                    b.Property<double>("expensesAmount")
                        .HasColumnType("double precision");

                    b.Property<double>("totalAmount")
                        .HasColumnType("double precision");

                    b.ToTable("EmplooyeExpensesModels");
                });

            // Staff record tied to one User. The relationship pass makes that link required with
            // cascade, so deleting a User deletes its Employee rows and, through them, their clock
            // times, waiter expenses and table transfers.
            modelBuilder.Entity("Dralaza.Pos.Entities.Employee", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<bool>("Active")
                        .HasColumnType("boolean");

                    b.Property<string>("Address")
                        .HasColumnType("text");

                    b.Property<string>("ApiCode")
                        .HasColumnType("text");

                    b.Property<string>("ApiToken")
                        .HasColumnType("text");

                    // Permission flags are required booleans, so each employee row must state
                    // every one of them.
                    b.Property<bool>("CanCashOut")
                        .HasColumnType("boolean");

                    b.Property<bool>("DeleteOrderPermission")
                        .HasColumnType("boolean");

                    b.Property<bool>("Deleted")
                        .HasColumnType("boolean");

                    b.Property<bool>("DuePaymentPermission")
                        .HasColumnType("boolean");

                    b.Property<string>("Email")
                        .HasColumnType("text");

                    b.Property<string>("EmployeeImage")
                        .HasColumnType("text");

                    // EmployeeTablePlanId is a plain nullable uuid with no foreign key to
                    // TablePlans.
                    b.Property<Guid?>("EmployeeTablePlanId")
                        .HasColumnType("uuid");

                    b.Property<double?>("FoodLimit")
                        .HasColumnType("double precision");

                    b.Property<bool>("FreeTablePermission")
                        .HasColumnType("boolean");

                    b.Property<bool>("LiveTickerAllOrders")
                        .HasColumnType("boolean");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<string>("PersonalNumber")
                        .HasColumnType("text");

                    b.Property<bool>("ReservationsPermission")
                        .HasColumnType("boolean");

                    b.Property<string>("Telephone")
                        .HasColumnType("text");

                    // Required UserId; the index below backs the User relationship.
                    b.Property<Guid>("UserId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("UserId");

                    b.ToTable("Employees");
                });

            // Keyless text-only shape with four columns.
            modelBuilder.Entity("Dralaza.Pos.Entities.EmployeeAPIInfo", b =>
                {
                    b.Property<string>("ApiCode")
                        .HasColumnType("text");

                    b.Property<string>("ApiProviderName")
                        .HasColumnType("text");

                    b.Property<string>("ApiToken")
                        .HasColumnType("text");

                    b.Property<string>("DynamicPath")
                        .HasColumnType("text");

                    b.ToTable("EmployeeAPIInfo");
                });

            // Shift record for an employee: ClockInTime is required while ClockOutTime is
            // nullable, and the money columns are all nullable doubles.
            modelBuilder.Entity("Dralaza.Pos.Entities.EmployeeClockTime", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<double?>("BankAmount")
                        .HasColumnType("double precision");

                    b.Property<DateTime>("ClockInTime")
                        .HasColumnType("timestamp without time zone");

                    b.Property<DateTime?>("ClockOutTime")
                        .HasColumnType("timestamp without time zone");

                    // ClockTimeType is a required integer; its values are defined outside this
                    // model.
                    b.Property<int>("ClockTimeType")
                        .HasColumnType("integer");

                    b.Property<double?>("Damages")
                        .HasColumnType("double precision");

                    b.Property<double?>("DeliveryAmount")
                        .HasColumnType("double precision");

                    b.Property<string>("Description")
                        .HasColumnType("text");

                    b.Property<double?>("DuePaymentAmount")
                        .HasColumnType("double precision");

                    b.Property<Guid>("EmployeeId")
                        .HasColumnType("uuid");

                    b.Property<double?>("EmployeeTip")
                        .HasColumnType("double precision");

                    b.Property<double?>("Expenses")
                        .HasColumnType("double precision");

                    b.Property<double?>("FreeAmount")
                        .HasColumnType("double precision");

                    b.Property<double?>("HandoverAmount")
                        .HasColumnType("double precision");

                    b.Property<double?>("PayseraAmount")
                        .HasColumnType("double precision");

                    b.Property<double?>("SalesAmount")
                        .HasColumnType("double precision");

                    b.Property<double?>("ServiceFee")
                        .HasColumnType("double precision");

                    b.Property<double?>("StartingAmount")
                        .HasColumnType("double precision");

                    // Status here is a boolean, while HandoutsReportModel further down carries
                    // Status as text.
                    b.Property<bool>("Status")
                        .HasColumnType("boolean");

                    b.Property<double?>("SwintoAmount")
                        .HasColumnType("double precision");

                    // Optional User link (nullable UserId), separate from the required Employee
                    // link; both are indexed below.
                    b.Property<Guid?>("UserId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("EmployeeId");

                    b.HasIndex("UserId");

                    b.ToTable("EmployeeClockTimes");
                });

            // Keyless shape with every column nullable, including Id, EmployeeId and Status, so
            // any column may be missing in a row read into it.
            modelBuilder.Entity("Dralaza.Pos.Entities.EmployeeClocktimeModel", b =>
                {
                    b.Property<bool?>("AdminClockin")
                        .HasColumnType("boolean");

                    b.Property<double?>("BankAmount")
                        .HasColumnType("double precision");

                    b.Property<DateTime?>("ClockInTime")
                        .HasColumnType("timestamp without time zone");

                    b.Property<DateTime?>("ClockOutTime")
                        .HasColumnType("timestamp without time zone");

                    b.Property<int?>("ClockTimeType")
                        .HasColumnType("integer");

                    b.Property<double?>("Damages")
                        .HasColumnType("double precision");

                    b.Property<double?>("DeliveryAmount")
                        .HasColumnType("double precision");

                    b.Property<string>("Description")
                        .HasColumnType("text");

                    b.Property<double?>("DuePaymentAmount")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("EmployeeId")
                        .HasColumnType("uuid");

                    b.Property<string>("EmployeeName")
                        .HasColumnType("text");

                    b.Property<double?>("EmployeeTip")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("EmployeeUserId")
                        .HasColumnType("uuid");

                    b.Property<double?>("Expenses")
                        .HasColumnType("double precision");

                    b.Property<double?>("FoodLimit")
                        .HasColumnType("double precision");

                    b.Property<double?>("FreeAmount")
                        .HasColumnType("double precision");

                    b.Property<double?>("HandoverAmount")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("Id")
                        .HasColumnType("uuid");

                    b.Property<double?>("PayseraAmount")
                        .HasColumnType("double precision");

                    b.Property<string>("RoleName")
                        .HasColumnType("text");

                    b.Property<double?>("SalesAmount")
                        .HasColumnType("double precision");

                    b.Property<double?>("ServiceFee")
                        .HasColumnType("double precision");

                    b.Property<double?>("StartingAmount")
                        .HasColumnType("double precision");

                    b.Property<bool?>("Status")
                        .HasColumnType("boolean");

                    b.Property<double?>("SwintoAmount")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("UserId")
                        .HasColumnType("uuid");

                    b.ToTable("EmployeeClocktimeModel");
                });

            // Wide keyless shape with no Id column at all. Most flags are non-nullable booleans,
            // so a query read into it must supply every one of them, while ids, names and a few
            // flags are nullable.
            modelBuilder.Entity("Dralaza.Pos.Entities.EmployeeData", b =>
                {
                    b.Property<bool>("ActiveVouchers")
                        .HasColumnType("boolean");

                    b.Property<string>("Address")
                        .HasColumnType("text");

                    b.Property<bool>("AdminClockin")
                        .HasColumnType("boolean");

                    // AdminConfirmAppClose and ApproveDamages are nullable here but required
                    // booleans on PosConfiguration.
                    b.Property<bool?>("AdminConfirmAppClose")
                        .HasColumnType("boolean");

                    b.Property<bool>("AllowNegativeStock")
                        .HasColumnType("boolean");

                    b.Property<bool>("AlwaysPrintOrder")
                        .HasColumnType("boolean");

                    b.Property<bool?>("ApproveDamages")
                        .HasColumnType("boolean");

                    b.Property<bool>("BackToTablesAfterOrdering")
                        .HasColumnType("boolean");

                    b.Property<bool>("BackToTablesAfterPayment")
                        .HasColumnType("boolean");

                    b.Property<bool>("BankCard")
                        .HasColumnType("boolean");

                    b.Property<Guid?>("BankId")
                        .HasColumnType("uuid");

                    b.Property<string>("BankName")
                        .HasColumnType("text");

                    b.Property<string>("BankNr")
                        .HasColumnType("text");

                    b.Property<string>("BaseUrl")
                        .HasColumnType("text");

                    b.Property<string>("BusinessNumber")
                        .HasColumnType("text");

                    b.Property<bool>("CanCashOut")
                        .HasColumnType("boolean");

                    b.Property<bool>("ClientCard")
                        .HasColumnType("boolean");

                    b.Property<bool?>("CloseSalesDayAutomatically")
                        .HasColumnType("boolean");

                    // ClosedTime and CloseSalesDayAutomatically are nullable here and on
                    // PosConfiguration alike.
                    b.Property<DateTime?>("ClosedTime")
                        .HasColumnType("timestamp without time zone");

                    b.Property<bool>("CodeAndMakers")
                        .HasColumnType("boolean");

                    b.Property<string>("ConfigName")
                        .HasColumnType("text");

                    b.Property<string>("ContactPerson")
                        .HasColumnType("text");

                    b.Property<string>("CountryCode")
                        .HasColumnType("text");

                    b.Property<Guid?>("CountryId")
                        .HasColumnType("uuid");

                    b.Property<bool>("CourseSpliters")
                        .HasColumnType("boolean");

                    b.Property<string>("Currency")
                        .HasColumnType("text");

                    b.Property<bool>("Damages")
                        .HasColumnType("boolean");

                    b.Property<Guid?>("DefaultVatId")
                        .HasColumnType("uuid");

                    b.Property<bool>("DeleteOrderPermission")
                        .HasColumnType("boolean");

                    b.Property<bool>("Delivery")
                        .HasColumnType("boolean");

                    b.Property<bool>("DeliveryDefault")
                        .HasColumnType("boolean");

                    b.Property<bool>("DirectOnlyFiscal")
                        .HasColumnType("boolean");

                    b.Property<bool>("DirectOrder")
                        .HasColumnType("boolean");

                    b.Property<bool>("DisableOrderComments")
                        .HasColumnType("boolean");

                    b.Property<bool>("DuePaymentPermission")
                        .HasColumnType("boolean");

                    b.Property<bool>("EmployeeClocktimeProductSales")
                        .HasColumnType("boolean");

                    b.Property<Guid?>("EmployeeId")
                        .HasColumnType("uuid");

                    b.Property<string>("EmployeeName")
                        .HasColumnType("text");

                    b.Property<Guid?>("EmployeeTablePlanId")
                        .HasColumnType("uuid");

                    b.Property<bool>("FiscalConfirmation")
                        .HasColumnType("boolean");

                    b.Property<string>("FiscalNumber")
                        .HasColumnType("text");

                    b.Property<double?>("FoodLimit")
                        .HasColumnType("double precision");

                    b.Property<bool>("FreePayment")
                        .HasColumnType("boolean");

                    b.Property<bool>("FreePaymentConfirmation")
                        .HasColumnType("boolean");

                    b.Property<bool>("FreePaymentWithFiscal")
                        .HasColumnType("boolean");

                    b.Property<bool>("FreeTable")
                        .HasColumnType("boolean");

                    b.Property<bool>("FreeTablePermission")
                        .HasColumnType("boolean");

                    b.Property<string>("GenericIdentifier")
                        .HasColumnType("text");

                    b.Property<string>("GenericSpotId")
                        .HasColumnType("text");

                    b.Property<bool>("HasDisplays")
                        .HasColumnType("boolean");

                    b.Property<bool>("HasMobilePos")
                        .HasColumnType("boolean");

                    b.Property<bool>("IncludeBankAmountHandouts")
                        .HasColumnType("boolean");

                    b.Property<bool>("IsService")
                        .HasColumnType("boolean");

                    b.Property<bool>("KitchenPrinter")
                        .HasColumnType("boolean");

                    b.Property<string>("LanguageCode")
                        .HasColumnType("text");

                    b.Property<Guid?>("LanguageId")
                        .HasColumnType("uuid");

                    b.Property<bool>("LiveTicker")
                        .HasColumnType("boolean");

                    b.Property<bool>("LiveTickerAllOrders")
                        .HasColumnType("boolean");

                    b.Property<bool>("LiveTickerMyOrders")
                        .HasColumnType("boolean");

                    b.Property<bool>("LiveTickerNoActions")
                        .HasColumnType("boolean");

                    b.Property<bool>("LogoutAfterOrdering")
                        .HasColumnType("boolean");

                    b.Property<bool>("LogoutAfterPayment")
                        .HasColumnType("boolean");

                    b.Property<string>("MacId")
                        .HasColumnType("text");

                    b.Property<string>("MacKey")
                        .HasColumnType("text");

                    b.Property<bool>("ManagerHandouts")
                        .HasColumnType("boolean");

                    b.Property<bool>("MobileHideTotal")
                        .HasColumnType("boolean");

                    b.Property<bool>("NotRestaurant")
                        .HasColumnType("boolean");

                    b.Property<bool>("OnlyFiscal")
                        .HasColumnType("boolean");

                    b.Property<bool>("OrderTotalNonFical")
                        .HasColumnType("boolean");

                    b.Property<bool>("OrderTotalNonFiscalItemComment")
                        .HasColumnType("boolean");

                    b.Property<bool>("OrderTotalNonFiscalOptional")
                        .HasColumnType("boolean");

                    b.Property<bool>("PriceList")
                        .HasColumnType("boolean");

                    b.Property<bool>("PrintOrderAfterPayment")
                        .HasColumnType("boolean");

                    b.Property<bool>("PrinterNameTicket")
                        .HasColumnType("boolean");

                    b.Property<bool>("ReservationsPermission")
                        .HasColumnType("boolean");

                    b.Property<string>("RoleName")
                        .HasColumnType("text");

                    b.Property<bool>("SearchClientCards")
                        .HasColumnType("boolean");

                    b.Property<bool>("ServiceClient")
                        .HasColumnType("boolean");

                    b.Property<bool>("ShowAllTableTotals")
                        .HasColumnType("boolean");

                    b.Property<bool>("SplitOrder")
                        .HasColumnType("boolean");

                    b.Property<string>("Telephone")
                        .HasColumnType("text");

                    b.Property<double?>("Vat")
                        .HasColumnType("double precision");

                    b.Property<bool>("WaiterAccess")
                        .HasColumnType("boolean");

                    b.Property<bool>("WaiterSelfHandouts")
                        .HasColumnType("boolean");

                    b.ToTable("EmployeeData");
                });

            // Keyless expense row: Amount, Date and EmployeeId are required, the text fields
            // nullable.
            modelBuilder.Entity("Dralaza.Pos.Entities.EmployeeExpensesMobileModel", b =>
                {
                    b.Property<double>("Amount")
                        .HasColumnType("double precision");

                    b.Property<DateTime>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("Description")
                        .HasColumnType("text");

                    b.Property<Guid>("EmployeeId")
                        .HasColumnType("uuid");

                    b.Property<string>("Item")
                        .HasColumnType("text");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.ToTable("EmployeeExpensesMobileModel");
                });

            // Keyless name and quantity pair; Quantity is required.
            modelBuilder.Entity("Dralaza.Pos.Entities.EmployeeProductSalesModel", b =>
                {
                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<double>("Quantity")
                        .HasColumnType("double precision");

                    b.ToTable("EmployeeProductSalesModel");
                });

            // Keyless per-employee summary; Quantity and Total are required doubles.
            modelBuilder.Entity("Dralaza.Pos.Entities.EmployeesReportModel", b =>
                {
                    b.Property<string>("EmployeeName")
                        .HasColumnType("text");

                    b.Property<double>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<string>("TopProduct")
                        .HasColumnType("text");

                    b.Property<double>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("EmployeesReportModel");
                });

            // Printer type per country, with an optional Country; NormalizedName has no unique
            // index, so duplicate names are allowed by the database.
            modelBuilder.Entity("Dralaza.Pos.Entities.FiscalPrinterType", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<Guid?>("CountryId")
                        .HasColumnType("uuid");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<string>("NormalizedName")
                        .HasColumnType("text");

                    b.HasKey("Id");

                    b.HasIndex("CountryId");

                    b.ToTable("FiscalPrinterTypes");
                });

            // Ties a Printer to a Type string; the Printer link is required and cascades, so
            // deleting a Printer removes its GeneralPrinter rows.
            modelBuilder.Entity("Dralaza.Pos.Entities.GeneralPrinter", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<Guid>("PrinterId")
                        .HasColumnType("uuid");

                    b.Property<string>("Type")
                        .HasColumnType("text");

                    b.HasKey("Id");

                    b.HasIndex("PrinterId");

                    b.ToTable("GeneralPrinters");
                });

            // Keyless handout row; ClockTimeType, EmployeeClocktimeId and EmployeeId are required,
            // while Status is text here, unlike the boolean on EmployeeClockTime.
            modelBuilder.Entity("Dralaza.Pos.Entities.HandoutsReportModel", b =>
                {
                    b.Property<double?>("BankAmount")
                        .HasColumnType("double precision");

                    b.Property<DateTime?>("ClockInTime")
                        .HasColumnType("timestamp without time zone");

                    b.Property<DateTime?>("ClockOutTime")
                        .HasColumnType("timestamp without time zone");

                    b.Property<int>("ClockTimeType")
                        .HasColumnType("integer");

                    b.Property<double?>("Damages")
                        .HasColumnType("double precision");

                    b.Property<double?>("DeliveryAmount")
                        .HasColumnType("double precision");

                    b.Property<string>("Description")
                        .HasColumnType("text");

                    // Difference is a column of its own here; this model does not derive it from
                    // the other amounts.
                    b.Property<double?>("Difference")
                        .HasColumnType("double precision");

                    b.Property<double?>("DuePaymentAmount")
                        .HasColumnType("double precision");

                    b.Property<Guid>("EmployeeClocktimeId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("EmployeeId")
                        .HasColumnType("uuid");

                    b.Property<string>("EmployeeName")
                        .HasColumnType("text");

                    b.Property<double?>("Expenses")
                        .HasColumnType("double precision");

                    b.Property<double?>("FreeAmount")
                        .HasColumnType("double precision");

                    b.Property<double?>("HandoverAmount")
                        .HasColumnType("double precision");

                    b.Property<double?>("PayseraAmount")
                        .HasColumnType("double precision");

                    b.Property<double?>("SalesAmount")
                        .HasColumnType("double precision");

                    b.Property<double?>("ServiceFee")
                        .HasColumnType("double precision");

                    b.Property<double?>("StartingAmount")
                        .HasColumnType("double precision");

                    b.Property<string>("Status")
                        .HasColumnType("text");

                    b.Property<double?>("SwintoAmount")
                        .HasColumnType("double precision");

                    b.Property<string>("UserName")
                        .HasColumnType("text");

                    b.ToTable("HandoutsReportModel");
                });

            // Keyless totals with every amount nullable.
            modelBuilder.Entity("Dralaza.Pos.Entities.HandoutsReportTotalsModel", b =>
                {
                    b.Property<double?>("BankAmount")
                        .HasColumnType("double precision");

                    b.Property<double?>("Damages")
                        .HasColumnType("double precision");

                    b.Property<double?>("Difference")
                        .HasColumnType("double precision");

                    b.Property<double?>("DuePaymentAmount")
                        .HasColumnType("double precision");

                    b.Property<double?>("Expenses")
                        .HasColumnType("double precision");

                    b.Property<double?>("FreeAmount")
                        .HasColumnType("double precision");

                    b.Property<double?>("HandoverAmount")
                        .HasColumnType("double precision");

                    b.Property<double?>("SalesAmount")
                        .HasColumnType("double precision");

                    b.Property<double?>("ServiceFee")
                        .HasColumnType("double precision");

                    b.Property<double?>("StartingAmount")
                        .HasColumnType("double precision");

                    b.ToTable("HandoutsReportTotalsModel");
                });

            // Invoice customer with no relationships in this model; SalesOrder.InvoiceClientId is
            // a plain column, so nothing in the database links the two.
            modelBuilder.Entity("Dralaza.Pos.Entities.InvoiceClient", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<string>("Address")
                        .HasColumnType("text");

                    b.Property<string>("BusinessNumber")
                        .HasColumnType("text");

                    b.Property<string>("City")
                        .HasColumnType("text");

                    b.Property<string>("ContactPerson")
                        .HasColumnType("text");

                    b.Property<string>("Email")
                        .HasColumnType("text");

                    b.Property<string>("FiscalNumber")
                        .HasColumnType("text");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<string>("RegisterNumber")
                        .HasColumnType("text");

                    b.Property<string>("Telephone")
                        .HasColumnType("text");

                    b.Property<string>("Type")
                        .HasColumnType("text");

                    b.Property<string>("Website")
                        .HasColumnType("text");

                    b.HasKey("Id");

                    b.ToTable("InvoiceClients");
                });

            // Keyed pair of IP and Name, both free text with no unique index.
            modelBuilder.Entity("Dralaza.Pos.Entities.IpTable", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<string>("IP")
                        .HasColumnType("text");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.HasKey("Id");

                    b.ToTable("IpTables");
                });

            // Language reference table with an optional Country and seed rows.
            modelBuilder.Entity("Dralaza.Pos.Entities.Language", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<bool>("Active")
                        .HasColumnType("boolean");

                    b.Property<string>("Code")
                        .HasColumnType("text");

                    b.Property<Guid?>("CountryId")
                        .HasColumnType("uuid");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.HasKey("Id");

                    b.HasIndex("CountryId");

                    b.ToTable("Language");

                    // Seeds three Language rows with fixed Ids. Migrations insert, update or
                    // delete them to keep the table matching this list, so changing an Id here
                    // turns into a delete plus an insert. CountryId is left out of each seed row,
                    // so seeded languages have no country.
                    b.HasData(
                        new
                        {
                            Id = new Guid("af691079-90b9-4297-a075-3d6888fd92c8"),
                            Active = true,
                            Code = "sq",
                            Name = "SHQIP"
                        },
                        new
                        {
                            Id = new Guid("f261b9e5-7239-46ec-8f57-a50b6870d6c2"),
                            Active = true,
                            Code = "en",
                            Name = "English"
                        },
                        new
                        {
                            Id = new Guid("06785c21-544f-4c22-a8f9-54811f7f650a"),
                            Active = true,
                            Code = "mk",
                            Name = "македонски"
                        });
                });

            // Licence record with required From and To bounds and an Active flag; there are no
            // relationships.
            modelBuilder.Entity("Dralaza.Pos.Entities.LicenceInfo", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<bool>("Active")
                        .HasColumnType("boolean");

                    b.Property<DateTime>("From")
                        .HasColumnType("timestamp without time zone");

                    b.Property<DateTime>("To")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("Type")
                        .HasColumnType("text");

                    b.HasKey("Id");

                    b.ToTable("LicenceInfo");
                });

            // Maker reference table; Product points at it through an optional MakerId.
            modelBuilder.Entity("Dralaza.Pos.Entities.Maker", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<bool>("Active")
                        .HasColumnType("boolean");

                    b.Property<bool>("Deleted")
                        .HasColumnType("boolean");

                    b.Property<string>("Email")
                        .HasColumnType("text");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<string>("Telephone")
                        .HasColumnType("text");

                    b.HasKey("Id");

                    b.ToTable("Makers");
                });

            // Keyless single integer column.
            modelBuilder.Entity("Dralaza.Pos.Entities.MaxNumberModel", b =>
                {
                    b.Property<int>("Number")
                        .HasColumnType("integer");

                    b.ToTable("MaxNumberModel");
                });

            // Menus form a tree: the nullable ParentId links a menu to its parent, and the
            // Children collection is the other side. Top-level menus have a null ParentId.
            modelBuilder.Entity("Dralaza.Pos.Entities.Menu", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<bool>("Active")
                        .HasColumnType("boolean");

                    // Barcode and Staff are nullable flags here, unlike the required Active.
                    b.Property<bool?>("Barcode")
                        .HasColumnType("boolean");

                    b.Property<string>("Icon")
                        .HasColumnType("text");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    // Order is a required integer with no unique index, so two menus can share a
                    // position.
                    b.Property<int>("Order")
                        .HasColumnType("integer");

                    b.Property<Guid?>("ParentId")
                        .HasColumnType("uuid");

                    b.Property<bool?>("Staff")
                        .HasColumnType("boolean");

                    b.HasKey("Id");

                    b.HasIndex("ParentId");

                    b.ToTable("Menus");
                });

            // Keyless flat menu row in which only Active, DynamicQuantityFlag, HasVouchers and Id
            // are required; every other column can be null.
            modelBuilder.Entity("Dralaza.Pos.Entities.MenuFetchFlatModel", b =>
                {
                    b.Property<bool>("Active")
                        .HasColumnType("boolean");

                    b.Property<bool?>("Barcode")
                        .HasColumnType("boolean");

                    b.Property<string>("CategoryColor")
                        .HasColumnType("text");

                    b.Property<Guid?>("CategoryId")
                        .HasColumnType("uuid");

                    b.Property<int?>("CategoryMenuOrder")
                        .HasColumnType("integer");

                    b.Property<string>("CategoryName")
                        .HasColumnType("text");

                    b.Property<bool?>("CourseSpliter")
                        .HasColumnType("boolean");

                    b.Property<bool?>("Default")
                        .HasColumnType("boolean");

                    b.Property<bool?>("DisplayInInterval")
                        .HasColumnType("boolean");

                    b.Property<double?>("DynamicQuantity")
                        .HasColumnType("double precision");

                    b.Property<bool>("DynamicQuantityFlag")
                        .HasColumnType("boolean");

                    b.Property<DateTime?>("FromDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("HappyHourDays")
                        .HasColumnType("text");

                    b.Property<DateTime?>("HappyHourFromDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<double?>("HappyHourPrice")
                        .HasColumnType("double precision");

                    b.Property<DateTime?>("HappyHourToDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<bool>("HasVouchers")
                        .HasColumnType("boolean");

                    b.Property<string>("Icon")
                        .HasColumnType("text");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    // IntegrationData is read as text here, while Products stores it as jsonb; the
                    // JSON reaches this shape as a string.
                    b.Property<string>("IntegrationData")
                        .HasColumnType("text");

                    b.Property<bool?>("IsCombo")
                        .HasColumnType("boolean");

                    b.Property<bool?>("IsDynamicCombo")
                        .HasColumnType("boolean");

                    b.Property<bool?>("IsMultiCombo")
                        .HasColumnType("boolean");

                    b.Property<Guid?>("MenuId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("MenuItemId")
                        .HasColumnType("uuid");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<double?>("Price")
                        .HasColumnType("double precision");

                    b.Property<string>("ProductBarcode")
                        .HasColumnType("text");

                    b.Property<Guid?>("ProductId")
                        .HasColumnType("uuid");

                    b.Property<string>("ProductImage")
                        .HasColumnType("text");

                    b.Property<string>("ProductName")
                        .HasColumnType("text");

                    b.Property<int?>("ProductOrder")
                        .HasColumnType("integer");

                    b.Property<string>("ProductRecipe")
                        .HasColumnType("text");

                    b.Property<string>("ProductServiceFee")
                        .HasColumnType("text");

                    b.Property<bool?>("Repeats")
                        .HasColumnType("boolean");

                    b.Property<bool?>("Staff")
                        .HasColumnType("boolean");

                    b.Property<double?>("StaffPrice")
                        .HasColumnType("double precision");

                    b.Property<DateTime?>("ToDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<double?>("Value")
                        .HasColumnType("double precision");

                    b.Property<double?>("Vat")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("VatId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("VoucherId")
                        .HasColumnType("uuid");

                    b.ToTable("MenuFetchFlatModel");
                });

            // Joins a Menu and a Product. Both links are required and cascade, so deleting either
            // side removes the MenuItem rows; no unique index stops the same product appearing
            // twice in one menu.
            modelBuilder.Entity("Dralaza.Pos.Entities.MenuItem", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<Guid>("MenuId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("ProductId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("MenuId");

                    b.HasIndex("ProductId");

                    b.ToTable("MenuItems");
                });

            // Keyless menu-item row; most columns are required here, unlike the looser
            // MenuFetchFlatModel above.
            modelBuilder.Entity("Dralaza.Pos.Entities.MenuItemsFetchModel", b =>
                {
                    b.Property<string>("CategoryColor")
                        .HasColumnType("text");

                    b.Property<Guid>("CategoryId")
                        .HasColumnType("uuid");

                    b.Property<int>("CategoryMenuOrder")
                        .HasColumnType("integer");

                    b.Property<string>("CategoryName")
                        .HasColumnType("text");

                    b.Property<bool?>("CourseSpliter")
                        .HasColumnType("boolean");

                    b.Property<double?>("DynamicQuantity")
                        .HasColumnType("double precision");

                    b.Property<bool>("DynamicQuantityFlag")
                        .HasColumnType("boolean");

                    b.Property<bool>("HasVouchers")
                        .HasColumnType("boolean");

                    b.Property<string>("IntegrationData")
                        .HasColumnType("text");

                    b.Property<bool>("IsCombo")
                        .HasColumnType("boolean");

                    b.Property<bool>("IsDynamicCombo")
                        .HasColumnType("boolean");

                    b.Property<bool>("IsMultiCombo")
                        .HasColumnType("boolean");

                    b.Property<Guid>("MenuId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("MenuItemId")
                        .HasColumnType("uuid");

                    b.Property<double>("Price")
                        .HasColumnType("double precision");

                    b.Property<string>("ProductBarcode")
                        .HasColumnType("text");

                    b.Property<Guid>("ProductId")
                        .HasColumnType("uuid");

                    b.Property<string>("ProductImage")
                        .HasColumnType("text");

                    b.Property<string>("ProductName")
                        .HasColumnType("text");

                    b.Property<int>("ProductOrder")
                        .HasColumnType("integer");

                    b.Property<string>("ProductRecipe")
                        .HasColumnType("text");

                    b.Property<string>("ProductServiceFee")
                        .HasColumnType("text");

                    b.Property<double?>("StaffPrice")
                        .HasColumnType("double precision");

                    b.Property<double>("Vat")
                        .HasColumnType("double precision");

                    b.Property<Guid>("VatId")
                        .HasColumnType("uuid");

                    b.ToTable("MenuItemsFetchModel");
                });

            // Keyless Id and Name pair.
            modelBuilder.Entity("Dralaza.Pos.Entities.ModelInfoMobile", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.ToTable("ModelInfoMobile");
                });

            // Keyed line detail; ValueGeneratedOnAdd on Id, while PaymentId, DocumentItemId and
            // ProductId are plain uuid columns with no foreign keys.
            modelBuilder.Entity("Dralaza.Pos.Entities.OrderDetailsModel", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<string>("Code")
                        .HasColumnType("text");

                    b.Property<double?>("Discount")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("DocumentItemId")
                        .HasColumnType("uuid");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<Guid>("PaymentId")
                        .HasColumnType("uuid");

                    b.Property<double?>("PricePerUnit")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("ProductId")
                        .HasColumnType("uuid");

                    b.Property<double?>("Quantity")
                        .HasColumnType("double precision");

                    // Total is a required double while PricePerUnit, Quantity and Discount are
                    // nullable, so Total is stored rather than worked out from them in the
                    // database.
                    b.Property<double>("Total")
                        .HasColumnType("double precision");

                    b.Property<string>("TransactionKey")
                        .HasColumnType("text");

                    b.HasKey("Id");

                    b.ToTable("OrderDetailsModel");
                });

            // Keyless pair of the two sales-day closing settings, both nullable.
            modelBuilder.Entity("Dralaza.Pos.Entities.POSConfigurationModel", b =>
                {
                    b.Property<bool?>("CloseSalesDayAutomatically")
                        .HasColumnType("boolean");

                    b.Property<DateTime?>("ClosedTime")
                        .HasColumnType("timestamp without time zone");

                    b.ToTable("POSConfigurationModel");
                });

            // Stores a payload per Document; the Document link is required and cascades, so a
            // document's history rows are deleted with it.
            modelBuilder.Entity("Dralaza.Pos.Entities.PaymentHistory", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<Guid>("DocumentId")
                        .HasColumnType("uuid");

                    // jsonb makes PostgreSQL parse the payload on insert, so text that is not
                    // valid JSON is rejected, and key order and whitespace are not kept.
                    b.Property<string>("Payload")
                        .HasColumnType("jsonb");

                    b.HasKey("Id");

                    b.HasIndex("DocumentId");

                    b.ToTable("PaymentHistory");
                });

            // The configuration record: a long list of required feature flags plus optional links
            // to Bank, Country, Language, a default Vat and five printer roles.
            modelBuilder.Entity("Dralaza.Pos.Entities.PosConfiguration", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<bool>("ActiveVouchers")
                        .HasColumnType("boolean");

                    b.Property<string>("Address")
                        .HasColumnType("text");

                    b.Property<bool>("AdminClockin")
                        .HasColumnType("boolean");

                    b.Property<bool>("AdminConfirmAppClose")
                        .HasColumnType("boolean");

                    b.Property<bool>("AllowNegativeStock")
                        .HasColumnType("boolean");

                    b.Property<bool>("AlwaysPrintOrder")
                        .HasColumnType("boolean");

                    b.Property<bool>("ApproveDamages")
                        .HasColumnType("boolean");

                    b.Property<bool>("BackToTablesAfterOrdering")
                        .HasColumnType("boolean");

                    b.Property<bool>("BackToTablesAfterPayment")
                        .HasColumnType("boolean");

                    b.Property<bool>("BankCard")
                        .HasColumnType("boolean");

                    b.Property<Guid?>("BankId")
                        .HasColumnType("uuid");

                    b.Property<string>("BankNr")
                        .HasColumnType("text");

                    b.Property<string>("BaseUrl")
                        .HasColumnType("text");

                    b.Property<string>("BusinessNumber")
                        .HasColumnType("text");

                    // CardPaymentFee and CurrencyExchange are nullable doubles, so an unset value
                    // reads as null, not 0.
                    b.Property<double?>("CardPaymentFee")
                        .HasColumnType("double precision");

                    b.Property<bool>("ClientCard")
                        .HasColumnType("boolean");

                    b.Property<bool>("Clocktimes")
                        .HasColumnType("boolean");

                    b.Property<bool?>("CloseSalesDayAutomatically")
                        .HasColumnType("boolean");

                    b.Property<DateTime?>("ClosedTime")
                        .HasColumnType("timestamp without time zone");

                    b.Property<bool>("CodeAndMakers")
                        .HasColumnType("boolean");

                    b.Property<Guid?>("ComboPrinterId")
                        .HasColumnType("uuid");

                    b.Property<string>("ContactPerson")
                        .HasColumnType("text");

                    b.Property<Guid?>("CountryId")
                        .HasColumnType("uuid");

                    b.Property<bool>("CourseSpliters")
                        .HasColumnType("boolean");

                    b.Property<double?>("CurrencyExchange")
                        .HasColumnType("double precision");

                    b.Property<bool>("Damages")
                        .HasColumnType("boolean");

                    b.Property<Guid?>("DefaultVatId")
                        .HasColumnType("uuid");

                    b.Property<bool>("Delivery")
                        .HasColumnType("boolean");

                    b.Property<bool>("DeliveryDefault")
                        .HasColumnType("boolean");

                    b.Property<bool>("DirectOnlyFiscal")
                        .HasColumnType("boolean");

                    b.Property<bool>("DirectOrder")
                        .HasColumnType("boolean");

                    b.Property<bool>("DisableOrderComments")
                        .HasColumnType("boolean");

                    b.Property<bool>("DontCalculateClientCardSales")
                        .HasColumnType("boolean");

                    b.Property<bool>("EmployeeClocktimeProductSales")
                        .HasColumnType("boolean");

                    b.Property<bool>("FiscalConfirmation")
                        .HasColumnType("boolean");

                    b.Property<string>("FiscalExtraMessage")
                        .HasColumnType("text");

                    b.Property<string>("FiscalNumber")
                        .HasColumnType("text");

                    b.Property<bool>("FiscalOrderNumber")
                        .HasColumnType("boolean");

                    b.Property<Guid?>("FiscalPrinterId")
                        .HasColumnType("uuid");

                    b.Property<bool>("FixedStartAmount")
                        .HasColumnType("boolean");

                    // FixedStartAmountValue is a required double sitting beside the
                    // FixedStartAmount flag, so a value is stored even while the flag is false.
                    b.Property<double>("FixedStartAmountValue")
                        .HasColumnType("double precision");

                    b.Property<bool>("FreePayment")
                        .HasColumnType("boolean");

                    b.Property<bool>("FreePaymentConfirmation")
                        .HasColumnType("boolean");

                    b.Property<bool>("FreePaymentWithFiscal")
                        .HasColumnType("boolean");

                    b.Property<bool>("FreeTable")
                        .HasColumnType("boolean");

                    b.Property<string>("GenericIdentifier")
                        .HasColumnType("text");

                    b.Property<string>("GenericSpotId")
                        .HasColumnType("text");

                    b.Property<bool>("HasDisplays")
                        .HasColumnType("boolean");

                    b.Property<bool>("HasMobilePos")
                        .HasColumnType("boolean");

                    b.Property<bool>("IncludeBankAmountHandouts")
                        .HasColumnType("boolean");

                    b.Property<bool>("IsService")
                        .HasColumnType("boolean");

                    b.Property<bool>("KitchenPrinter")
                        .HasColumnType("boolean");

                    b.Property<Guid?>("LanguageId")
                        .HasColumnType("uuid");

                    b.Property<bool>("LiveTicker")
                        .HasColumnType("boolean");

                    b.Property<bool>("LiveTickerMyOrders")
                        .HasColumnType("boolean");

                    b.Property<bool>("LiveTickerNoActions")
                        .HasColumnType("boolean");

                    b.Property<bool>("LogoutAfterOrdering")
                        .HasColumnType("boolean");

                    b.Property<bool>("LogoutAfterPayment")
                        .HasColumnType("boolean");

                    b.Property<string>("MacId")
                        .HasColumnType("text");

                    b.Property<string>("MacKey")
                        .HasColumnType("text");

                    b.Property<bool>("ManagerHandouts")
                        .HasColumnType("boolean");

                    b.Property<bool>("MobileHideTotal")
                        .HasColumnType("boolean");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<Guid?>("NonFiscalInvoicePrinterId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("NonFiscalPrinterId")
                        .HasColumnType("uuid");

                    b.Property<bool>("NotRestaurant")
                        .HasColumnType("boolean");

                    // NumberCopiesDelivery is a required integer.
                    b.Property<int>("NumberCopiesDelivery")
                        .HasColumnType("integer");

                    b.Property<bool>("OnlyFiscal")
                        .HasColumnType("boolean");

                    b.Property<bool>("OrderTotalNonFical")
                        .HasColumnType("boolean");

                    b.Property<bool>("OrderTotalNonFiscalItemComment")
                        .HasColumnType("boolean");

                    b.Property<bool>("OrderTotalNonFiscalOptional")
                        .HasColumnType("boolean");

                    b.Property<string>("PosValue")
                        .HasColumnType("text");

                    b.Property<bool>("PriceList")
                        .HasColumnType("boolean");

                    b.Property<bool>("PrintOrderAfterPayment")
                        .HasColumnType("boolean");

                    b.Property<bool>("PrintQuantityOnTheLeftSide")
                        .HasColumnType("boolean");

                    b.Property<bool>("PrinterNameTicket")
                        .HasColumnType("boolean");

                    b.Property<Guid?>("RegularInvoicePrinterId")
                        .HasColumnType("uuid");

                    b.Property<bool>("ReplicateGeneralPrinter")
                        .HasColumnType("boolean");

                    b.Property<bool>("ReplicateRegularInvoicePrinter")
                        .HasColumnType("boolean");

                    b.Property<bool>("ReplicateTotalPrinter")
                        .HasColumnType("boolean");

                    // ReservationDuration is a required double; its unit is not stated in this
                    // model.
                    b.Property<double>("ReservationDuration")
                        .HasColumnType("double precision");

                    b.Property<bool>("SearchClientCards")
                        .HasColumnType("boolean");

                    b.Property<bool>("ServiceClient")
                        .HasColumnType("boolean");

                    b.Property<bool>("ShowAllTableTotals")
                        .HasColumnType("boolean");

                    b.Property<bool>("SplitOrder")
                        .HasColumnType("boolean");

                    b.Property<string>("SwintoAuthBaseUrl")
                        .HasColumnType("text");

                    b.Property<string>("SwintoBaseUrl")
                        .HasColumnType("text");

                    b.Property<string>("SwintoClientId")
                        .HasColumnType("text");

                    b.Property<string>("SwintoGenericId")
                        .HasColumnType("text");

                    b.Property<string>("SwintoSecret")
                        .HasColumnType("text");

                    b.Property<string>("Telephone")
                        .HasColumnType("text");

                    b.Property<string>("TwilioNumber")
                        .HasColumnType("text");

                    b.Property<string>("TwilioSID")
                        .HasColumnType("text");

                    b.Property<string>("TwilioSecret")
                        .HasColumnType("text");

                    b.Property<bool>("WaiterAccess")
                        .HasColumnType("boolean");

                    b.Property<bool>("WaiterCanDelete")
                        .HasColumnType("boolean");

                    b.Property<bool>("WaiterSelfHandouts")
                        .HasColumnType("boolean");

                    // Besides the key, each of the nine nullable uuid references below gets its
                    // own index backing a foreign key.
                    b.HasKey("Id");

                    b.HasIndex("BankId");

                    b.HasIndex("ComboPrinterId");

                    b.HasIndex("CountryId");

                    b.HasIndex("DefaultVatId");

                    b.HasIndex("FiscalPrinterId");

                    b.HasIndex("LanguageId");

                    b.HasIndex("NonFiscalInvoicePrinterId");

                    b.HasIndex("NonFiscalPrinterId");

                    b.HasIndex("RegularInvoicePrinterId");

                    // The table name is spelled exactly as written here, which differs from the
                    // entity name; raw SQL must use this name.
                    b.ToTable("PosConfiguations");
                });

            // Named price list with Active and BackupFlag; its items point at it with a required,
            // cascading link.
            modelBuilder.Entity("Dralaza.Pos.Entities.PriceList", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<bool>("Active")
                        .HasColumnType("boolean");

                    b.Property<bool>("BackupFlag")
                        .HasColumnType("boolean");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.HasKey("Id");

                    b.ToTable("PriceLists");
                });

            // Price of one product in one list; both links are required and cascade, and no unique
            // index stops the same product appearing twice in a list.
            modelBuilder.Entity("Dralaza.Pos.Entities.PriceListItem", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<double>("Price")
                        .HasColumnType("double precision");

                    b.Property<Guid>("PriceListId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("ProductId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("PriceListId");

                    b.HasIndex("ProductId");

                    b.ToTable("PriceListItems");
                });

            // Printer record with an optional FiscalPrinterType. Five PosConfiguration columns,
            // GeneralPrinter and ProductCategoryPrinter point at it.
            modelBuilder.Entity("Dralaza.Pos.Entities.Printer", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<string>("DynamicPath")
                        .HasColumnType("text");

                    b.Property<Guid?>("FiscalPrinterTypeId")
                        .HasColumnType("uuid");

                    // LetterDimensionType is stored as a double even though its name suggests a
                    // kind; both dimension columns are required.
                    b.Property<double>("LetterDimensionType")
                        .HasColumnType("double precision");

                    b.Property<double>("LetterDimensionValue")
                        .HasColumnType("double precision");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<string>("Port")
                        .HasColumnType("text");

                    // PrinterType is a required integer whose values are defined outside this
                    // model.
                    b.Property<int>("PrinterType")
                        .HasColumnType("integer");

                    b.HasKey("Id");

                    b.HasIndex("FiscalPrinterTypeId");

                    b.ToTable("Printers");
                });

            // Product master record with optional Category, Maker, Unit and Vat. Deleting a
            // Product cascades to DocumentItems, MenuItems, PriceListItems, Stocks and
            // StockChangeItems. ProductAddon, ProductItem, ProductHappyHour and ProductsVouchers
            // rows that point at it use optional links instead.
            modelBuilder.Entity("Dralaza.Pos.Entities.Product", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<bool>("Active")
                        .HasColumnType("boolean");

                    b.Property<string>("Barcode")
                        .HasColumnType("text");

                    b.Property<Guid?>("CategoryId")
                        .HasColumnType("uuid");

                    b.Property<string>("Code")
                        .HasColumnType("text");

                    b.Property<bool?>("CourseSpliter")
                        .HasColumnType("boolean");

                    b.Property<bool>("Deleted")
                        .HasColumnType("boolean");

                    b.Property<double?>("Doser")
                        .HasColumnType("double precision");

                    b.Property<double?>("DynamicQuantity")
                        .HasColumnType("double precision");

                    b.Property<bool>("DynamicQuantityFlag")
                        .HasColumnType("boolean");

                    b.Property<string>("ExcludedVATCode")
                        .HasColumnType("text");

                    b.Property<bool>("HasVouchers")
                        .HasColumnType("boolean");

                    b.Property<bool>("Ingredient")
                        .HasColumnType("boolean");

                    b.Property<string>("InnerCode")
                        .HasColumnType("text");

                    // IntegrationData, PriceRule and ServiceFee are jsonb, so each must hold valid
                    // JSON or PostgreSQL rejects the row, while the fetch shapes read the same
                    // data back as text.
                    b.Property<string>("IntegrationData")
                        .HasColumnType("jsonb");

                    b.Property<bool>("IsCombo")
                        .HasColumnType("boolean");

                    b.Property<bool>("IsDynamicCombo")
                        .HasColumnType("boolean");

                    b.Property<bool>("IsExcludedVAT")
                        .HasColumnType("boolean");

                    b.Property<bool>("IsMultiCombo")
                        .HasColumnType("boolean");

                    b.Property<Guid?>("MakerId")
                        .HasColumnType("uuid");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    // Order is a required integer with no unique index.
                    b.Property<int>("Order")
                        .HasColumnType("integer");

                    b.Property<string>("PluCode")
                        .HasColumnType("text");

                    b.Property<double>("Price")
                        .HasColumnType("double precision");

                    b.Property<string>("PriceRule")
                        .HasColumnType("jsonb");

                    // PriceType and ProductType are required integers whose values are defined
                    // outside this model.
                    b.Property<int>("PriceType")
                        .HasColumnType("integer");

                    b.Property<string>("ProductImage")
                        .HasColumnType("text");

                    b.Property<int>("ProductType")
                        .HasColumnType("integer");

                    b.Property<double?>("PurchasePrice")
                        .HasColumnType("double precision");

                    b.Property<double?>("PurchasePriceWithoutVat")
                        .HasColumnType("double precision");

                    b.Property<string>("Recipe")
                        .HasColumnType("text");

                    b.Property<string>("ServiceFee")
                        .HasColumnType("jsonb");

                    b.Property<double?>("StaffPrice")
                        .HasColumnType("double precision");

                    b.Property<bool>("StockDecrease")
                        .HasColumnType("boolean");

                    // StockThreshold is nullable, so a product can have no threshold at all.
                    b.Property<double?>("StockThreshold")
                        .HasColumnType("double precision");

                    b.Property<string>("Tag")
                        .HasColumnType("text");

                    b.Property<Guid?>("UnitId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("VatId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("CategoryId");

                    b.HasIndex("MakerId");

                    b.HasIndex("UnitId");

                    b.HasIndex("VatId");

                    b.ToTable("Products");
                });

            // Links a ParentProduct to an addon Product with a Quantity; both product links are
            // optional and each has its own index.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductAddon", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<Guid?>("ParentProductId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("ProductId")
                        .HasColumnType("uuid");

                    b.Property<double>("Quantity")
                        .HasColumnType("double precision");

                    b.HasKey("Id");

                    b.HasIndex("ParentProductId");

                    b.HasIndex("ProductId");

                    b.ToTable("ProductAddons");
                });

            // Keyless sales-between-hours row with every column nullable.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductBetweenHoursSalesReportModel", b =>
                {
                    b.Property<double?>("PricePerUnit")
                        .HasColumnType("double precision");

                    b.Property<string>("ProductName")
                        .HasColumnType("text");

                    b.Property<double?>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.Property<string>("Unit")
                        .HasColumnType("text");

                    b.Property<double?>("VoucherValue")
                        .HasColumnType("double precision");

                    b.ToTable("ProductBetweenHoursSalesReportModel");
                });

            // Keyless totals, both nullable.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductBetweenHoursSalesReportTotalsModel", b =>
                {
                    b.Property<double?>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("ProductBetweenHoursSalesReportTotalsModel");
                });

            // Categories form a tree through the nullable ParentId; Children, CategoryVouchers,
            // ProductCategoryDisplays, ProductCategoryPrinters and ProductHappyHour are the
            // collections on this side.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductCategory", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<bool>("Active")
                        .HasColumnType("boolean");

                    // CategoryType is a required integer, while MenuOrder and Order are nullable.
                    b.Property<int>("CategoryType")
                        .HasColumnType("integer");

                    b.Property<string>("Color")
                        .HasColumnType("text");

                    b.Property<bool>("Deleted")
                        .HasColumnType("boolean");

                    b.Property<bool>("HasVouchers")
                        .HasColumnType("boolean");

                    b.Property<int?>("MenuOrder")
                        .HasColumnType("integer");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<int?>("Order")
                        .HasColumnType("integer");

                    b.Property<Guid?>("ParentId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("ParentId");

                    b.ToTable("ProductCategories");
                });

            // Links a category to a Display with a SourceDeviceId. Both links are required and
            // cascade, so deleting either the category or the display removes the link rows.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductCategoryDisplay", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<Guid>("DisplayId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("ProductCategoryId")
                        .HasColumnType("uuid");

                    b.Property<string>("SourceDeviceId")
                        .HasColumnType("text");

                    b.HasKey("Id");

                    b.HasIndex("DisplayId");

                    b.HasIndex("ProductCategoryId");

                    b.ToTable("ProductCategoryDisplays");
                });

            // Links a category to a Printer, with both links required and cascading; the table
            // name is singular, unlike most tables here.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductCategoryPrinter", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<Guid>("PrinterId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("ProductCategoryId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("PrinterId");

                    b.HasIndex("ProductCategoryId");

                    b.ToTable("ProductCategoryPrinter");
                });

            // Keyless export row; Price is the only required column.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductExportModel", b =>
                {
                    b.Property<string>("Barcode")
                        .HasColumnType("text");

                    b.Property<string>("Category")
                        .HasColumnType("text");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<string>("PluCode")
                        .HasColumnType("text");

                    b.Property<double>("Price")
                        .HasColumnType("double precision");

                    b.ToTable("ProductExportModel");
                });

            // Happy-hour price window that may belong to a product, a category, both or neither:
            // both links are optional and the database enforces no choice between them.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductHappyHour", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    // Days is free text; how the days are written is set outside this model.
                    b.Property<string>("Days")
                        .HasColumnType("text");

                    b.Property<bool>("DisplayInInterval")
                        .HasColumnType("boolean");

                    b.Property<DateTime?>("FromDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<double?>("Price")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("ProductCategoryId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("ProductId")
                        .HasColumnType("uuid");

                    b.Property<DateTime?>("ToDate")
                        .HasColumnType("timestamp without time zone");

                    b.HasKey("Id");

                    b.HasIndex("ProductCategoryId");

                    b.HasIndex("ProductId");

                    b.ToTable("ProductHappyHour");
                });

            // Declares no columns at all: the table mapped for this type carries no properties in
            // this model.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductHourlySalesGraphModel", b =>
                {
                    b.ToTable("ProductHourlySalesGraphModel");
                });

            // Keyless hourly values; productName starts lowercase, so its column name does too.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductHourlySalesGraphValues", b =>
                {
                    b.Property<string>("Hour")
                        .HasColumnType("text");

                    b.Property<double?>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.Property<string>("Unit")
                        .HasColumnType("text");

                    b.Property<string>("productName")
                        .HasColumnType("text");

                    b.ToTable("ProductHourlySalesGraphValues");
                });

            // Keyless hourly row; Day and Hour are required timestamps, the rest nullable.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductHourlySalesReportModel", b =>
                {
                    b.Property<DateTime>("Day")
                        .HasColumnType("timestamp without time zone");

                    b.Property<DateTime>("Hour")
                        .HasColumnType("timestamp without time zone");

                    b.Property<double?>("PricePerUnit")
                        .HasColumnType("double precision");

                    b.Property<string>("ProductName")
                        .HasColumnType("text");

                    b.Property<double?>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.Property<string>("Unit")
                        .HasColumnType("text");

                    b.Property<double?>("VoucherValue")
                        .HasColumnType("double precision");

                    b.ToTable("ProductHourlySalesReportModel");
                });

            // Keyless interval row in which every column except the text ones is required.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductIntervalModelReport", b =>
                {
                    b.Property<string>("Category")
                        .HasColumnType("text");

                    b.Property<DateTime>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<int>("ProductType")
                        .HasColumnType("integer");

                    b.Property<double>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<double>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("ProductIntervalModelReport");
                });

            // Combo component: ParentProduct, PreselectedProduct and Product are three optional
            // links to Products, each indexed.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductItem", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    // ComboPrice, Quantity and the stock flags are required; Order,
                    // PreselectedProductId and PreselectedQuantity are nullable.
                    b.Property<double>("ComboPrice")
                        .HasColumnType("double precision");

                    b.Property<bool>("DoNotPrint")
                        .HasColumnType("boolean");

                    b.Property<bool>("IsDynamicCombo")
                        .HasColumnType("boolean");

                    b.Property<bool>("LockQuantity")
                        .HasColumnType("boolean");

                    b.Property<int?>("Order")
                        .HasColumnType("integer");

                    b.Property<Guid?>("ParentProductId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("PreselectedProductId")
                        .HasColumnType("uuid");

                    b.Property<double?>("PreselectedQuantity")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("ProductId")
                        .HasColumnType("uuid");

                    b.Property<double>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<bool>("StockDelivery")
                        .HasColumnType("boolean");

                    b.Property<bool>("StockInHouse")
                        .HasColumnType("boolean");

                    b.Property<bool>("StockTakeAway")
                        .HasColumnType("boolean");

                    b.HasKey("Id");

                    b.HasIndex("ParentProductId");

                    b.HasIndex("PreselectedProductId");

                    b.HasIndex("ProductId");

                    b.ToTable("ProductItems");
                });

            // Keyless product-quantity pair in which ProductId may be null.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductItemStockModel", b =>
                {
                    b.Property<Guid?>("ProductId")
                        .HasColumnType("uuid");

                    b.Property<double>("Quantity")
                        .HasColumnType("double precision");

                    b.ToTable("ProductItemStockModel");
                });

            // Keyless purchase row with every column nullable.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductPurchaseReportModel", b =>
                {
                    b.Property<double?>("Price")
                        .HasColumnType("double precision");

                    b.Property<string>("ProductName")
                        .HasColumnType("text");

                    b.Property<double?>("Quantity")
                        .HasColumnType("double precision");

                    b.ToTable("ProductPurchaseReportModel");
                });

            // Keyless sales row; CategoryType is text here while other shapes carry it as an
            // integer.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductSalesReportModel", b =>
                {
                    b.Property<string>("Barcode")
                        .HasColumnType("text");

                    b.Property<string>("CategoryType")
                        .HasColumnType("text");

                    b.Property<DateTime?>("Day")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("InnerCode")
                        .HasColumnType("text");

                    b.Property<double?>("PricePerUnit")
                        .HasColumnType("double precision");

                    b.Property<string>("ProductName")
                        .HasColumnType("text");

                    b.Property<double?>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.Property<string>("Unit")
                        .HasColumnType("text");

                    b.Property<double?>("VoucherValue")
                        .HasColumnType("double precision");

                    b.ToTable("ProductSalesReportModel");
                });

            // Keyless values row; Quantity and Total are required.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductSalesValues", b =>
                {
                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<double>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<double>("Total")
                        .HasColumnType("double precision");

                    b.Property<string>("Unit")
                        .HasColumnType("text");

                    b.ToTable("ProductSalesValues");
                });

            // Declares no columns, like ProductHourlySalesGraphModel.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductSalesValuesReport", b =>
                {
                    b.ToTable("ProductSalesValuesReport");
                });

            // Keyless single nullable Quantity.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductStock", b =>
                {
                    b.Property<double?>("Quantity")
                        .HasColumnType("double precision");

                    b.ToTable("ProductStock");
                });

            // Keyless stock transaction row; Date and Quantity are required.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductTransactionModel", b =>
                {
                    b.Property<string>("Action")
                        .HasColumnType("text");

                    b.Property<string>("Code")
                        .HasColumnType("text");

                    b.Property<DateTime>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("EmployeeName")
                        .HasColumnType("text");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<double>("Quantity")
                        .HasColumnType("double precision");

                    b.ToTable("ProductTransactionModel");
                });

            // Keyless pair, both nullable.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductTransactionsResultModel", b =>
                {
                    b.Property<DateTime?>("StockResetDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("ProductTransactionsResultModel");
                });

            // Units can point at a ParentUnit with a RelativeValue; the link has no collection on
            // the parent side, so a unit knows its parent but not its children.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductUnit", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<bool>("Active")
                        .HasColumnType("boolean");

                    b.Property<bool>("Deleted")
                        .HasColumnType("boolean");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<Guid?>("ParentUnitId")
                        .HasColumnType("uuid");

                    b.Property<double>("RelativeValue")
                        .HasColumnType("double precision");

                    b.HasKey("Id");

                    b.HasIndex("ParentUnitId");

                    b.ToTable("ProductUnits");
                });

            // Keyless stock row in which only Id is required; LastStockReset is text, not a
            // timestamp.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductWithStockModel", b =>
                {
                    b.Property<string>("Barcode")
                        .HasColumnType("text");

                    b.Property<double?>("Difference")
                        .HasColumnType("double precision");

                    b.Property<double?>("Doser")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("EmployeeId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("InnerCode")
                        .HasColumnType("text");

                    b.Property<double?>("LastStock")
                        .HasColumnType("double precision");

                    b.Property<string>("LastStockReset")
                        .HasColumnType("text");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<double?>("OtherSumStock")
                        .HasColumnType("double precision");

                    b.Property<double?>("PurchasePrice")
                        .HasColumnType("double precision");

                    b.Property<double?>("PurchasePriceDifference")
                        .HasColumnType("double precision");

                    b.Property<string>("ResetType")
                        .HasColumnType("text");

                    b.Property<double?>("SellPrice")
                        .HasColumnType("double precision");

                    b.Property<double?>("SellPriceDifference")
                        .HasColumnType("double precision");

                    b.Property<double?>("Stock")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("StockChangeItemId")
                        .HasColumnType("uuid");

                    b.Property<string>("Unit")
                        .HasColumnType("text");

                    b.ToTable("ProductWithStockModel");
                });

            // Keyless barcode lookup row; DynamicQuantityFlag is nullable here, unlike on
            // Products.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductsBarcode", b =>
                {
                    b.Property<string>("Barcode")
                        .HasColumnType("text");

                    b.Property<double?>("DynamicQuantity")
                        .HasColumnType("double precision");

                    b.Property<bool?>("DynamicQuantityFlag")
                        .HasColumnType("boolean");

                    b.Property<bool>("HasVouchers")
                        .HasColumnType("boolean");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("InnerCode")
                        .HasColumnType("text");

                    b.Property<bool>("IsCombo")
                        .HasColumnType("boolean");

                    b.Property<bool>("IsDynamicCombo")
                        .HasColumnType("boolean");

                    b.Property<bool>("IsMultiCombo")
                        .HasColumnType("boolean");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<string>("PluCode")
                        .HasColumnType("text");

                    b.Property<double>("Price")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("VatId")
                        .HasColumnType("uuid");

                    b.Property<double>("VatLevel")
                        .HasColumnType("double precision");

                    b.ToTable("ProductsBarcode");
                });

            // Flat version of the barcode row with voucher window columns added, all nullable.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductsBarcodeFlatModel", b =>
                {
                    b.Property<string>("Barcode")
                        .HasColumnType("text");

                    b.Property<bool?>("Default")
                        .HasColumnType("boolean");

                    b.Property<double?>("DynamicQuantity")
                        .HasColumnType("double precision");

                    b.Property<bool?>("DynamicQuantityFlag")
                        .HasColumnType("boolean");

                    b.Property<DateTime?>("FromDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<bool>("HasVouchers")
                        .HasColumnType("boolean");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("InnerCode")
                        .HasColumnType("text");

                    b.Property<bool>("IsCombo")
                        .HasColumnType("boolean");

                    b.Property<bool>("IsDynamicCombo")
                        .HasColumnType("boolean");

                    b.Property<bool>("IsMultiCombo")
                        .HasColumnType("boolean");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<string>("PluCode")
                        .HasColumnType("text");

                    b.Property<double>("Price")
                        .HasColumnType("double precision");

                    b.Property<bool?>("Repeats")
                        .HasColumnType("boolean");

                    b.Property<DateTime?>("ToDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<double?>("Value")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("VatId")
                        .HasColumnType("uuid");

                    b.Property<double>("VatLevel")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("VoucherId")
                        .HasColumnType("uuid");

                    b.ToTable("ProductsBarcodeFlatModel");
                });

            // Attaches a Voucher to a product or a category over an optional date window. Voucher
            // is required and cascades; the product and category links are optional.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductsVouchers", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    // Default and Repeats are required booleans here, while the keyless
                    // ProductsVouchersModel below carries them as nullable.
                    b.Property<bool>("Default")
                        .HasColumnType("boolean");

                    b.Property<DateTime?>("FromDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<Guid?>("ProductCategoryId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("ProductId")
                        .HasColumnType("uuid");

                    b.Property<bool>("Repeats")
                        .HasColumnType("boolean");

                    b.Property<DateTime?>("ToDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<Guid>("VoucherId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("ProductCategoryId");

                    b.HasIndex("ProductId");

                    b.HasIndex("VoucherId");

                    b.ToTable("ProductsVouchers");
                });

            // Keyless voucher row with every column nullable.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductsVouchersModel", b =>
                {
                    b.Property<bool?>("Default")
                        .HasColumnType("boolean");

                    b.Property<DateTime?>("FromDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<Guid?>("ProductId")
                        .HasColumnType("uuid");

                    b.Property<bool?>("Repeats")
                        .HasColumnType("boolean");

                    b.Property<DateTime?>("ToDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<double?>("Value")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("VoucherId")
                        .HasColumnType("uuid");

                    b.ToTable("ProductsVouchersModel");
                });

            // Keyless purchase-book row; each amount is a separate nullable column keyed by the
            // rate in its name.
            modelBuilder.Entity("Dralaza.Pos.Entities.PurchaseBookReportModel", b =>
                {
                    b.Property<DateTime?>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("FiscalNumber")
                        .HasColumnType("text");

                    b.Property<string>("InvoiceNumber")
                        .HasColumnType("text");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<double?>("TotalWithoutVat0")
                        .HasColumnType("double precision");

                    b.Property<double?>("TotalWithoutVat18")
                        .HasColumnType("double precision");

                    b.Property<double?>("TotalWithoutVat8")
                        .HasColumnType("double precision");

                    b.Property<double?>("VatAmount18")
                        .HasColumnType("double precision");

                    b.Property<double?>("VatAmount8")
                        .HasColumnType("double precision");

                    b.Property<string>("VatNumber")
                        .HasColumnType("text");

                    b.ToTable("PurchaseBookReportModel");
                });

            // Keyless invoice-client row with every column nullable.
            modelBuilder.Entity("Dralaza.Pos.Entities.RegularInvoiceClientsReportModel", b =>
                {
                    b.Property<string>("ClientFiscalNumber")
                        .HasColumnType("text");

                    b.Property<string>("ClientName")
                        .HasColumnType("text");

                    b.Property<string>("Code")
                        .HasColumnType("text");

                    b.Property<DateTime?>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<int?>("RegularInvoiceNumber")
                        .HasColumnType("integer");

                    b.Property<Guid?>("SalesOrderId")
                        .HasColumnType("uuid");

                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("RegularInvoiceClientsReportModel");
                });

            // Keyless invoice product row with every column nullable.
            modelBuilder.Entity("Dralaza.Pos.Entities.RegularInvoiceProductsByClientReportModel", b =>
                {
                    b.Property<string>("ClientName")
                        .HasColumnType("text");

                    b.Property<double?>("Price")
                        .HasColumnType("double precision");

                    b.Property<string>("ProductName")
                        .HasColumnType("text");

                    b.Property<double?>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("RegularInvoiceProductsByClientReportModel");
                });

            // Keyless Action and Value pair; Value is required.
            modelBuilder.Entity("Dralaza.Pos.Entities.Reports.ActionValueModel", b =>
                {
                    b.Property<string>("Action")
                        .HasColumnType("text");

                    b.Property<double>("Value")
                        .HasColumnType("double precision");

                    b.ToTable("ActionValueModel");
                });

            // Keyless employee summary; Id, OpenOrders, Rank and Total are required.
            modelBuilder.Entity("Dralaza.Pos.Entities.Reports.EmployeModelFlatMobile", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<int>("OpenOrders")
                        .HasColumnType("integer");

                    b.Property<int>("Rank")
                        .HasColumnType("integer");

                    b.Property<string>("TopProduct")
                        .HasColumnType("text");

                    b.Property<double>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("EmployeModelFlatMobile");
                });

            // Keyless ingredient row; CategoryType, DeliveryType, Discount and Value are required,
            // while Price and Quantity are nullable.
            modelBuilder.Entity("Dralaza.Pos.Entities.Reports.IngredientReportModel", b =>
                {
                    b.Property<string>("Category")
                        .HasColumnType("text");

                    b.Property<int>("CategoryType")
                        .HasColumnType("integer");

                    b.Property<int>("DeliveryType")
                        .HasColumnType("integer");

                    b.Property<double>("Discount")
                        .HasColumnType("double precision");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<double?>("Price")
                        .HasColumnType("double precision");

                    b.Property<double?>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<string>("Unit")
                        .HasColumnType("text");

                    b.Property<double>("Value")
                        .HasColumnType("double precision");

                    b.ToTable("IngredientReportModel");
                });

            // Keyless Name and Value pair.
            modelBuilder.Entity("Dralaza.Pos.Entities.Reports.NameValueModel", b =>
                {
                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<double>("Value")
                        .HasColumnType("double precision");

                    b.ToTable("NameValueModel");
                });

            // Keyless returned-product row; Date, Price and Quantity are required.
            modelBuilder.Entity("Dralaza.Pos.Entities.Reports.ReturnedProductsReportModel", b =>
                {
                    b.Property<string>("Barcode")
                        .HasColumnType("text");

                    b.Property<DateTime>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("EmployeeName")
                        .HasColumnType("text");

                    b.Property<string>("OrderCode")
                        .HasColumnType("text");

                    b.Property<double>("Price")
                        .HasColumnType("double precision");

                    b.Property<string>("ProductName")
                        .HasColumnType("text");

                    b.Property<double>("Quantity")
                        .HasColumnType("double precision");

                    b.ToTable("ReturnedProductsReportModel");
                });

            // Keyless time and value pair, both required.
            modelBuilder.Entity("Dralaza.Pos.Entities.Reports.SalesCategoryItemModelMobile", b =>
                {
                    b.Property<DateTime>("Time")
                        .HasColumnType("timestamp without time zone");

                    b.Property<double>("Value")
                        .HasColumnType("double precision");

                    b.ToTable("SalesCategoryItemModelMobile");
                });

            // Keyless order row; Date, Id and Total are required, everything else nullable.
            modelBuilder.Entity("Dralaza.Pos.Entities.Reports.SalesOrderReportFlat", b =>
                {
                    b.Property<DateTime>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("EmployeeName")
                        .HasColumnType("text");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<bool?>("IsMultiCombo")
                        .HasColumnType("boolean");

                    b.Property<Guid?>("ItemId")
                        .HasColumnType("uuid");

                    b.Property<DateTime?>("ItemLastUpdated")
                        .HasColumnType("timestamp without time zone");

                    b.Property<double?>("LastQuantity")
                        .HasColumnType("double precision");

                    b.Property<DateTime?>("LastUpdated")
                        .HasColumnType("timestamp without time zone");

                    b.Property<int?>("Number")
                        .HasColumnType("integer");

                    b.Property<Guid?>("ParentId")
                        .HasColumnType("uuid");

                    b.Property<int?>("PaymentMethod")
                        .HasColumnType("integer");

                    b.Property<double?>("PricePerUnit")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("ProductId")
                        .HasColumnType("uuid");

                    b.Property<string>("ProductName")
                        .HasColumnType("text");

                    b.Property<double?>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<int?>("Status")
                        .HasColumnType("integer");

                    b.Property<string>("TableLetter")
                        .HasColumnType("text");

                    b.Property<int?>("TableNumber")
                        .HasColumnType("integer");

                    b.Property<double>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("SalesOrderReportFlat");
                });

            // Keyless product values; Time is the only nullable non-text column.
            modelBuilder.Entity("Dralaza.Pos.Entities.Reports.SalesProductValues", b =>
                {
                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<double>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<DateTime?>("Time")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("UnitName")
                        .HasColumnType("text");

                    b.Property<double>("Value")
                        .HasColumnType("double precision");

                    b.Property<double>("VatValue")
                        .HasColumnType("double precision");

                    b.ToTable("SalesProductValues");
                });

            // Keyless flat sales row; CategoryType, FreeQuantity, Id, ProductId, ProductQuantity
            // and ProductTotal are required.
            modelBuilder.Entity("Dralaza.Pos.Entities.Reports.SalesReportFlatMobile", b =>
                {
                    b.Property<Guid?>("CategoryId")
                        .HasColumnType("uuid");

                    b.Property<string>("CategoryName")
                        .HasColumnType("text");

                    b.Property<int>("CategoryType")
                        .HasColumnType("integer");

                    b.Property<int?>("DeliveryType")
                        .HasColumnType("integer");

                    b.Property<int?>("DocumentStatus")
                        .HasColumnType("integer");

                    b.Property<Guid?>("EmployeeId")
                        .HasColumnType("uuid");

                    b.Property<string>("EmployeeName")
                        .HasColumnType("text");

                    b.Property<double>("FreeQuantity")
                        .HasColumnType("double precision");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<bool?>("IssuedFiscal")
                        .HasColumnType("boolean");

                    b.Property<Guid>("ProductId")
                        .HasColumnType("uuid");

                    b.Property<string>("ProductName")
                        .HasColumnType("text");

                    b.Property<double>("ProductQuantity")
                        .HasColumnType("double precision");

                    b.Property<double>("ProductTotal")
                        .HasColumnType("double precision");

                    b.Property<int?>("TableNumber")
                        .HasColumnType("integer");

                    b.Property<string>("UnitName")
                        .HasColumnType("text");

                    b.ToTable("SalesReportFlatMobile");
                });

            // Keyless name, time and value row.
            modelBuilder.Entity("Dralaza.Pos.Entities.Reports.SalesValues", b =>
                {
                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<DateTime?>("Time")
                        .HasColumnType("timestamp without time zone");

                    b.Property<double>("Value")
                        .HasColumnType("double precision");

                    b.ToTable("SalesValues");
                });

            // Keyless stock row; Id and Quantity are required.
            modelBuilder.Entity("Dralaza.Pos.Entities.Reports.StockReportMobile", b =>
                {
                    b.Property<string>("Barcode")
                        .HasColumnType("text");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Product")
                        .HasColumnType("text");

                    b.Property<double>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<string>("Unit")
                        .HasColumnType("text");

                    b.ToTable("StockReportMobile");
                });

            // Keyless threshold row; StockThreshold is nullable while Quantity is not.
            modelBuilder.Entity("Dralaza.Pos.Entities.Reports.StockThresholdModel", b =>
                {
                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Product")
                        .HasColumnType("text");

                    b.Property<double>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<double?>("StockThreshold")
                        .HasColumnType("double precision");

                    b.Property<string>("Unit")
                        .HasColumnType("text");

                    b.ToTable("StockThresholdModel");
                });

            // Keyless transfer row; the table name is the plural TableTransfersReportModels.
            modelBuilder.Entity("Dralaza.Pos.Entities.Reports.TableTransfersReportModel", b =>
                {
                    b.Property<DateTime>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("FromEmployee")
                        .HasColumnType("text");

                    b.Property<string>("FromTableLetter")
                        .HasColumnType("text");

                    b.Property<string>("FromTableName")
                        .HasColumnType("text");

                    b.Property<int>("FromTableNumber")
                        .HasColumnType("integer");

                    b.Property<int>("OrderNumber")
                        .HasColumnType("integer");

                    b.Property<string>("Reason")
                        .HasColumnType("text");

                    b.Property<string>("ToEmployee")
                        .HasColumnType("text");

                    b.Property<string>("ToTableLetter")
                        .HasColumnType("text");

                    b.Property<string>("ToTableName")
                        .HasColumnType("text");

                    b.Property<int>("ToTableNumber")
                        .HasColumnType("integer");

                    b.Property<double>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("TableTransfersReportModels");
                });

            // Reservation for a ReservationClient, which is required and cascades, so deleting the
            // client deletes its reservations and through them their ReservationTable links.
            modelBuilder.Entity("Dralaza.Pos.Entities.Reservation", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    // CreatedBy is a plain uuid with no foreign key.
                    b.Property<Guid>("CreatedBy")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("CreatedDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<DateTime>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("Description")
                        .HasColumnType("text");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<int>("NumberPersons")
                        .HasColumnType("integer");

                    b.Property<Guid>("ReservationClientId")
                        .HasColumnType("uuid");

                    // Status is a required integer whose values are defined outside this model.
                    b.Property<int>("Status")
                        .HasColumnType("integer");

                    b.HasKey("Id");

                    b.HasIndex("ReservationClientId");

                    b.ToTable("Reservations");
                });

            // Reservation contact record; Priority is a required boolean.
            modelBuilder.Entity("Dralaza.Pos.Entities.ReservationClient", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<string>("AdditionalInfo")
                        .HasColumnType("text");

                    b.Property<string>("Email")
                        .HasColumnType("text");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<string>("Phone")
                        .HasColumnType("text");

                    b.Property<bool>("Priority")
                        .HasColumnType("boolean");

                    b.HasKey("Id");

                    b.ToTable("ReservationClients");
                });

            // Joins a Reservation and a Table, both required and cascading; deleting a Table
            // removes its reservation links, and no unique index stops a table being linked twice
            // to one reservation.
            modelBuilder.Entity("Dralaza.Pos.Entities.ReservationTable", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<Guid>("ReservationId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("TableId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("ReservationId");

                    b.HasIndex("TableId");

                    b.ToTable("ReservationTables");
                });

            // Keyless plan summary; FreeTablesNumber and TablePlanId are required.
            modelBuilder.Entity("Dralaza.Pos.Entities.ReservationTablePlans", b =>
                {
                    b.Property<bool?>("AutoOrder")
                        .HasColumnType("boolean");

                    b.Property<int>("FreeTablesNumber")
                        .HasColumnType("integer");

                    b.Property<Guid>("TablePlanId")
                        .HasColumnType("uuid");

                    b.Property<string>("TablePlanName")
                        .HasColumnType("text");

                    b.ToTable("ReservationTablePlans");
                });

            // Keyless table row; ReservationTimes is text and TableStatus is the only required
            // column.
            modelBuilder.Entity("Dralaza.Pos.Entities.ReservationTablesList", b =>
                {
                    b.Property<int?>("Height")
                        .HasColumnType("integer");

                    b.Property<string>("ReservationTimes")
                        .HasColumnType("text");

                    b.Property<Guid?>("TableId")
                        .HasColumnType("uuid");

                    b.Property<string>("TableLetter")
                        .HasColumnType("text");

                    b.Property<string>("TableName")
                        .HasColumnType("text");

                    b.Property<int?>("TableNumber")
                        .HasColumnType("integer");

                    b.Property<int>("TableStatus")
                        .HasColumnType("integer");

                    b.Property<int?>("TableX")
                        .HasColumnType("integer");

                    b.Property<int?>("TableY")
                        .HasColumnType("integer");

                    b.Property<int?>("Width")
                        .HasColumnType("integer");

                    b.ToTable("ReservationTablesList");
                });

            // Keyless reservation list row; TableNames is one text column rather than a list.
            modelBuilder.Entity("Dralaza.Pos.Entities.ReservationsList", b =>
                {
                    b.Property<DateTime>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("Description")
                        .HasColumnType("text");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<int>("NumberPersons")
                        .HasColumnType("integer");

                    b.Property<string>("ReservationClientAdditionalInfo")
                        .HasColumnType("text");

                    b.Property<string>("ReservationClientEmail")
                        .HasColumnType("text");

                    b.Property<Guid>("ReservationClientId")
                        .HasColumnType("uuid");

                    b.Property<string>("ReservationClientName")
                        .HasColumnType("text");

                    b.Property<string>("ReservationClientPhone")
                        .HasColumnType("text");

                    b.Property<bool>("ReservationClientPriority")
                        .HasColumnType("boolean");

                    b.Property<int>("Status")
                        .HasColumnType("integer");

                    b.Property<string>("StatusName")
                        .HasColumnType("text");

                    b.Property<string>("TableNames")
                        .HasColumnType("text");

                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("ReservationsList");
                });

            // Keyless flat list with one row per table, so a reservation with several tables can
            // appear more than once.
            modelBuilder.Entity("Dralaza.Pos.Entities.ReservationsListFlatModel", b =>
                {
                    b.Property<DateTime>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("Description")
                        .HasColumnType("text");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<int>("NumberPersons")
                        .HasColumnType("integer");

                    b.Property<string>("ReservationClientAdditionalInfo")
                        .HasColumnType("text");

                    b.Property<string>("ReservationClientEmail")
                        .HasColumnType("text");

                    b.Property<Guid>("ReservationClientId")
                        .HasColumnType("uuid");

                    b.Property<string>("ReservationClientName")
                        .HasColumnType("text");

                    b.Property<string>("ReservationClientPhone")
                        .HasColumnType("text");

                    b.Property<bool>("ReservationClientPriority")
                        .HasColumnType("boolean");

                    b.Property<int>("Status")
                        .HasColumnType("integer");

                    b.Property<Guid?>("TableId")
                        .HasColumnType("uuid");

                    b.Property<string>("TableLetter")
                        .HasColumnType("text");

                    b.Property<string>("TableName")
                        .HasColumnType("text");

                    b.Property<int?>("TableNumber")
                        .HasColumnType("integer");

                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("ReservationsListFlatModel");
                });

            // Identity role mapped to AspNetRoles.
            modelBuilder.Entity("Dralaza.Pos.Entities.Role", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    // A concurrency token: EF Core puts the value it read into the WHERE clause of
                    // updates and deletes, so if another writer changed it first, the save affects
                    // no row and fails with a concurrency exception.
                    b.Property<string>("ConcurrencyStamp")
                        .IsConcurrencyToken()
                        .HasColumnType("text");

                    // Name and NormalizedName are limited to 256 characters.
                    b.Property<string>("Name")
                        .HasMaxLength(256)
                        .HasColumnType("character varying(256)");

                    b.Property<string>("NormalizedName")
                        .HasMaxLength(256)
                        .HasColumnType("character varying(256)");

                    b.HasKey("Id");

                    // Unique index: two roles cannot share a NormalizedName.
                    b.HasIndex("NormalizedName")
                        .IsUnique()
                        .HasDatabaseName("RoleNameIndex");

                    // No schema is given, so the table goes into the connection's default schema.
                    b.ToTable("AspNetRoles", (string)null);
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.RoleClaim", b =>
                {
                    // Integer key generated by an identity column rather than a uuid.
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("integer");

                    NpgsqlPropertyBuilderExtensions.UseIdentityByDefaultColumn(b.Property<int>("Id"));

                    b.Property<string>("ClaimType")
                        .HasColumnType("text");

                    b.Property<string>("ClaimValue")
                        .HasColumnType("text");

                    b.Property<Guid>("RoleId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("RoleId");

                    b.ToTable("AspNetRoleClaims", (string)null);
                });

            // Keyless sales-book row, the same amount layout as PurchaseBookReportModel without
            // VatNumber.
            modelBuilder.Entity("Dralaza.Pos.Entities.SalesBookReportModel", b =>
                {
                    b.Property<DateTime?>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("FiscalNumber")
                        .HasColumnType("text");

                    b.Property<string>("InvoiceNumber")
                        .HasColumnType("text");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<double?>("TotalWithoutVat0")
                        .HasColumnType("double precision");

                    b.Property<double?>("TotalWithoutVat18")
                        .HasColumnType("double precision");

                    b.Property<double?>("TotalWithoutVat8")
                        .HasColumnType("double precision");

                    b.Property<double?>("VatAmount18")
                        .HasColumnType("double precision");

                    b.Property<double?>("VatAmount8")
                        .HasColumnType("double precision");

                    b.ToTable("SalesBookReportModel");
                });

            // Keyless category sales row.
            modelBuilder.Entity("Dralaza.Pos.Entities.SalesByCategoryReportModel", b =>
                {
                    b.Property<string>("DeliveryMethod")
                        .HasColumnType("text");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("SalesByCategoryReportModel");
                });

            // Keyless maker sales row.
            modelBuilder.Entity("Dralaza.Pos.Entities.SalesByMakerReportModel", b =>
                {
                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<string>("ProductName")
                        .HasColumnType("text");

                    b.Property<double?>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("SalesByMakerReportModel");
                });

            // Keyless daily row; Count, Date and Value are required.
            modelBuilder.Entity("Dralaza.Pos.Entities.SalesDayReportModel", b =>
                {
                    b.Property<int>("Count")
                        .HasColumnType("integer");

                    b.Property<DateTime>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<double>("Value")
                        .HasColumnType("double precision");

                    b.ToTable("SalesDayReportModel");
                });

            // Keyless due-payment row; Date, Id and LastUpdated are required.
            modelBuilder.Entity("Dralaza.Pos.Entities.SalesOrderDuePaymentModel", b =>
                {
                    b.Property<string>("ClientName")
                        .HasColumnType("text");

                    b.Property<string>("ClientPhone")
                        .HasColumnType("text");

                    b.Property<string>("Code")
                        .HasColumnType("text");

                    b.Property<DateTime>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<double?>("DuePaymentPayed")
                        .HasColumnType("double precision");

                    b.Property<string>("EmployeeName")
                        .HasColumnType("text");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("LastUpdated")
                        .HasColumnType("timestamp without time zone");

                    b.Property<int?>("TableNumber")
                        .HasColumnType("integer");

                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.Property<double?>("Vat")
                        .HasColumnType("double precision");

                    b.ToTable("SalesOrderDuePaymentModel");
                });

            // Keyless totals, both nullable.
            modelBuilder.Entity("Dralaza.Pos.Entities.SalesOrderDuePaymentTotalsModel", b =>
                {
                    b.Property<double?>("DuePaymentPayedTotal")
                        .HasColumnType("double precision");

                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("SalesOrderDuePaymentTotalsModel");
                });

            // Keyless flat order-and-item row. Order-level columns are required (Date, EmployeeId,
            // Id, IssuedFiscal, IssuedTotalOrdersInvoice, Number, Status, SubTotal, VatAmount),
            // while item-level columns are nullable, so an order read with no items still fits.
            modelBuilder.Entity("Dralaza.Pos.Entities.SalesOrderFetchFlatModel", b =>
                {
                    b.Property<Guid?>("ApprovedBy")
                        .HasColumnType("uuid");

                    b.Property<string>("BankName")
                        .HasColumnType("text");

                    b.Property<string>("Barcode")
                        .HasColumnType("text");

                    b.Property<Guid?>("ClId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("ClientId")
                        .HasColumnType("uuid");

                    b.Property<string>("Code")
                        .HasColumnType("text");

                    b.Property<Guid?>("ComboParentId")
                        .HasColumnType("uuid");

                    b.Property<bool?>("CourseSpliter")
                        .HasColumnType("boolean");

                    b.Property<bool?>("Damaged")
                        .HasColumnType("boolean");

                    b.Property<bool?>("DamagedFlag")
                        .HasColumnType("boolean");

                    b.Property<DateTime>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<bool?>("DefaultVoucher")
                        .HasColumnType("boolean");

                    b.Property<Guid?>("DeliveryClientId")
                        .HasColumnType("uuid");

                    b.Property<bool?>("DeliveryCompleted")
                        .HasColumnType("boolean");

                    b.Property<int?>("DeliveryType")
                        .HasColumnType("integer");

                    b.Property<string>("Description")
                        .HasColumnType("text");

                    b.Property<double?>("DynamicQuantity")
                        .HasColumnType("double precision");

                    b.Property<bool?>("DynamicQuantityFlag")
                        .HasColumnType("boolean");

                    b.Property<Guid>("EmployeeId")
                        .HasColumnType("uuid");

                    b.Property<string>("EmployeeName")
                        .HasColumnType("text");

                    b.Property<bool?>("HappyHourFlag")
                        .HasColumnType("boolean");

                    b.Property<bool?>("HasVouchers")
                        .HasColumnType("boolean");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("IdentifierCode")
                        .HasColumnType("text");

                    b.Property<double?>("IndexNumber")
                        .HasColumnType("double precision");

                    b.Property<string>("InnerCode")
                        .HasColumnType("text");

                    // IntegrationData and PriceRule come back as text here, while Products stores
                    // them as jsonb.
                    b.Property<string>("IntegrationData")
                        .HasColumnType("text");

                    b.Property<string>("IntegrationResponseId")
                        .HasColumnType("text");

                    b.Property<Guid?>("InvoiceClientId")
                        .HasColumnType("uuid");

                    b.Property<bool?>("IsCombo")
                        .HasColumnType("boolean");

                    b.Property<bool?>("IsComboItem")
                        .HasColumnType("boolean");

                    b.Property<bool?>("IsDynamicCombo")
                        .HasColumnType("boolean");

                    b.Property<bool?>("IsMultiCombo")
                        .HasColumnType("boolean");

                    b.Property<bool?>("IsPrinted")
                        .HasColumnType("boolean");

                    b.Property<bool>("IssuedFiscal")
                        .HasColumnType("boolean");

                    b.Property<bool>("IssuedTotalOrdersInvoice")
                        .HasColumnType("boolean");

                    b.Property<DateTime?>("ItemLastUpdated")
                        .HasColumnType("timestamp without time zone");

                    b.Property<bool?>("ItemReturnFlag")
                        .HasColumnType("boolean");

                    b.Property<double?>("LastQuantity")
                        .HasColumnType("double precision");

                    b.Property<DateTime?>("LastUpdated")
                        .HasColumnType("timestamp without time zone");

                    b.Property<double?>("LastUpdatedQuantity")
                        .HasColumnType("double precision");

                    b.Property<int>("Number")
                        .HasColumnType("integer");

                    b.Property<Guid?>("OrdersRelationId")
                        .HasColumnType("uuid");

                    b.Property<int?>("PaymentMethod")
                        .HasColumnType("integer");

                    b.Property<double?>("Price")
                        .HasColumnType("double precision");

                    b.Property<double?>("PricePerUnit")
                        .HasColumnType("double precision");

                    b.Property<string>("PriceRule")
                        .HasColumnType("text");

                    b.Property<int?>("PriceType")
                        .HasColumnType("integer");

                    b.Property<Guid?>("ProductId")
                        .HasColumnType("uuid");

                    b.Property<string>("ProductName")
                        .HasColumnType("text");

                    b.Property<string>("ProductServiceFee")
                        .HasColumnType("text");

                    b.Property<int?>("ProductType")
                        .HasColumnType("integer");

                    b.Property<string>("ProductUnit")
                        .HasColumnType("text");

                    b.Property<double?>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("ReservationId")
                        .HasColumnType("uuid");

                    b.Property<bool?>("ReturnFlag")
                        .HasColumnType("boolean");

                    b.Property<Guid?>("SalesOrderItemId")
                        .HasColumnType("uuid");

                    b.Property<double?>("ScreenLastQuantity")
                        .HasColumnType("double precision");

                    b.Property<bool?>("ServiceFee")
                        .HasColumnType("boolean");

                    b.Property<string>("SpotId")
                        .HasColumnType("text");

                    b.Property<bool?>("StaffFlag")
                        .HasColumnType("boolean");

                    b.Property<double?>("StaffPrice")
                        .HasColumnType("double precision");

                    b.Property<int>("Status")
                        .HasColumnType("integer");

                    b.Property<double>("SubTotal")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("TableId")
                        .HasColumnType("uuid");

                    b.Property<int?>("TableNumber")
                        .HasColumnType("integer");

                    b.Property<string>("Tag")
                        .HasColumnType("text");

                    b.Property<double?>("Vat")
                        .HasColumnType("double precision");

                    b.Property<double>("VatAmount")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("VatId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("VoucherId")
                        .HasColumnType("uuid");

                    b.Property<double?>("VoucherValue")
                        .HasColumnType("double precision");

                    b.ToTable("SalesOrderFetchFlatModel");
                });

            // Keyless order header row; Date, EmployeeId, Id, IssuedFiscal,
            // IssuedTotalOrdersInvoice, Number and Status are required.
            modelBuilder.Entity("Dralaza.Pos.Entities.SalesOrderFetchModel", b =>
                {
                    b.Property<string>("Address")
                        .HasColumnType("text");

                    b.Property<Guid?>("ApprovedBy")
                        .HasColumnType("uuid");

                    b.Property<string>("BankName")
                        .HasColumnType("text");

                    b.Property<Guid?>("ClId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("ClientId")
                        .HasColumnType("uuid");

                    b.Property<string>("Code")
                        .HasColumnType("text");

                    b.Property<bool?>("DamagedFlag")
                        .HasColumnType("boolean");

                    b.Property<DateTime>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<Guid?>("DeliveryClientId")
                        .HasColumnType("uuid");

                    b.Property<string>("DeliveryClientName")
                        .HasColumnType("text");

                    b.Property<bool?>("DeliveryCompleted")
                        .HasColumnType("boolean");

                    b.Property<Guid?>("DeliveryEmployeeId")
                        .HasColumnType("uuid");

                    b.Property<string>("DeliveryEmployeeName")
                        .HasColumnType("text");

                    b.Property<int?>("DeliveryType")
                        .HasColumnType("integer");

                    b.Property<Guid>("EmployeeId")
                        .HasColumnType("uuid");

                    b.Property<string>("EmployeeName")
                        .HasColumnType("text");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("IdentifierCode")
                        .HasColumnType("text");

                    b.Property<string>("IntegrationResponseId")
                        .HasColumnType("text");

                    b.Property<Guid?>("InvoiceClientId")
                        .HasColumnType("uuid");

                    b.Property<bool>("IssuedFiscal")
                        .HasColumnType("boolean");

                    b.Property<bool>("IssuedTotalOrdersInvoice")
                        .HasColumnType("boolean");

                    b.Property<DateTime?>("LastUpdated")
                        .HasColumnType("timestamp without time zone");

                    b.Property<int>("Number")
                        .HasColumnType("integer");

                    b.Property<Guid?>("OrdersRelationId")
                        .HasColumnType("uuid");

                    b.Property<int?>("PaymentMethod")
                        .HasColumnType("integer");

                    b.Property<Guid?>("ReservationId")
                        .HasColumnType("uuid");

                    b.Property<bool?>("ReturnFlag")
                        .HasColumnType("boolean");

                    b.Property<string>("SpotId")
                        .HasColumnType("text");

                    b.Property<bool?>("StaffFlag")
                        .HasColumnType("boolean");

                    b.Property<int>("Status")
                        .HasColumnType("integer");

                    b.Property<double?>("SubTotal")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("TableId")
                        .HasColumnType("uuid");

                    b.Property<int?>("TableNumber")
                        .HasColumnType("integer");

                    b.Property<string>("Telephone")
                        .HasColumnType("text");

                    b.Property<double?>("TotalCardPayed")
                        .HasColumnType("double precision");

                    b.Property<double?>("VatAmount")
                        .HasColumnType("double precision");

                    b.ToTable("SalesOrderFetchModel");
                });

            // Keyless order row with client and table labels added; IssuedFiscalCopy is nullable
            // while IssuedFiscal is required.
            modelBuilder.Entity("Dralaza.Pos.Entities.SalesOrderFetchModelLiveTicker", b =>
                {
                    b.Property<string>("Address")
                        .HasColumnType("text");

                    b.Property<Guid?>("ApprovedBy")
                        .HasColumnType("uuid");

                    b.Property<string>("ClientCardNumber")
                        .HasColumnType("text");

                    b.Property<Guid?>("ClientId")
                        .HasColumnType("uuid");

                    b.Property<string>("ClientName")
                        .HasColumnType("text");

                    b.Property<string>("Code")
                        .HasColumnType("text");

                    b.Property<bool?>("DamagedFlag")
                        .HasColumnType("boolean");

                    b.Property<DateTime>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<Guid?>("DeliveryClientId")
                        .HasColumnType("uuid");

                    b.Property<string>("DeliveryClientName")
                        .HasColumnType("text");

                    b.Property<bool?>("DeliveryCompleted")
                        .HasColumnType("boolean");

                    b.Property<Guid?>("DeliveryEmployeeId")
                        .HasColumnType("uuid");

                    b.Property<string>("DeliveryEmployeeName")
                        .HasColumnType("text");

                    b.Property<int?>("DeliveryType")
                        .HasColumnType("integer");

                    b.Property<Guid>("EmployeeId")
                        .HasColumnType("uuid");

                    b.Property<string>("EmployeeName")
                        .HasColumnType("text");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("IdentifierCode")
                        .HasColumnType("text");

                    b.Property<string>("IntegrationResponseId")
                        .HasColumnType("text");

                    b.Property<bool>("IssuedFiscal")
                        .HasColumnType("boolean");

                    b.Property<bool?>("IssuedFiscalCopy")
                        .HasColumnType("boolean");

                    b.Property<DateTime?>("LastUpdated")
                        .HasColumnType("timestamp without time zone");

                    b.Property<int>("Number")
                        .HasColumnType("integer");

                    b.Property<int?>("PaymentMethod")
                        .HasColumnType("integer");

                    b.Property<bool?>("ReturnFlag")
                        .HasColumnType("boolean");

                    b.Property<string>("SpotId")
                        .HasColumnType("text");

                    b.Property<bool?>("StaffFlag")
                        .HasColumnType("boolean");

                    b.Property<int>("Status")
                        .HasColumnType("integer");

                    b.Property<double?>("SubTotal")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("TableId")
                        .HasColumnType("uuid");

                    b.Property<string>("TableLetter")
                        .HasColumnType("text");

                    b.Property<string>("TableName")
                        .HasColumnType("text");

                    b.Property<int?>("TableNumber")
                        .HasColumnType("integer");

                    b.Property<string>("Telephone")
                        .HasColumnType("text");

                    b.Property<double?>("VatAmount")
                        .HasColumnType("double precision");

                    b.ToTable("SalesOrderFetchModelLiveTicker");
                });

            // Keyless order item row; most item columns are required, so a row read into it needs
            // values for them.
            modelBuilder.Entity("Dralaza.Pos.Entities.SalesOrderItemFetchModel", b =>
                {
                    b.Property<string>("Barcode")
                        .HasColumnType("text");

                    b.Property<Guid?>("ComboParentId")
                        .HasColumnType("uuid");

                    b.Property<bool?>("CourseSpliter")
                        .HasColumnType("boolean");

                    b.Property<bool?>("Damaged")
                        .HasColumnType("boolean");

                    b.Property<bool?>("DefaultVoucher")
                        .HasColumnType("boolean");

                    b.Property<string>("Description")
                        .HasColumnType("text");

                    b.Property<double?>("DynamicQuantity")
                        .HasColumnType("double precision");

                    b.Property<bool>("DynamicQuantityFlag")
                        .HasColumnType("boolean");

                    b.Property<bool?>("HappyHourFlag")
                        .HasColumnType("boolean");

                    b.Property<bool?>("HasVouchers")
                        .HasColumnType("boolean");

                    b.Property<double>("IndexNumber")
                        .HasColumnType("double precision");

                    b.Property<string>("InnerCode")
                        .HasColumnType("text");

                    b.Property<string>("IntegrationData")
                        .HasColumnType("text");

                    b.Property<bool>("IsCombo")
                        .HasColumnType("boolean");

                    b.Property<bool?>("IsComboItem")
                        .HasColumnType("boolean");

                    b.Property<bool>("IsDynamicCombo")
                        .HasColumnType("boolean");

                    b.Property<bool>("IsMultiCombo")
                        .HasColumnType("boolean");

                    b.Property<bool>("IsPrinted")
                        .HasColumnType("boolean");

                    b.Property<DateTime?>("ItemLastUpdated")
                        .HasColumnType("timestamp without time zone");

                    b.Property<bool?>("ItemReturnFlag")
                        .HasColumnType("boolean");

                    b.Property<double>("LastQuantity")
                        .HasColumnType("double precision");

                    b.Property<double>("LastUpdatedQuantity")
                        .HasColumnType("double precision");

                    b.Property<double>("Price")
                        .HasColumnType("double precision");

                    b.Property<double>("PricePerUnit")
                        .HasColumnType("double precision");

                    b.Property<int?>("PriceType")
                        .HasColumnType("integer");

                    b.Property<Guid>("ProductId")
                        .HasColumnType("uuid");

                    b.Property<string>("ProductName")
                        .HasColumnType("text");

                    b.Property<string>("ProductServiceFee")
                        .HasColumnType("text");

                    b.Property<int?>("ProductType")
                        .HasColumnType("integer");

                    b.Property<string>("ProductUnit")
                        .HasColumnType("text");

                    b.Property<double>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<Guid>("SalesOrderId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("SalesOrderItemId")
                        .HasColumnType("uuid");

                    b.Property<double?>("ScreenLastQuantity")
                        .HasColumnType("double precision");

                    b.Property<bool?>("ServiceFee")
                        .HasColumnType("boolean");

                    b.Property<double?>("StaffPrice")
                        .HasColumnType("double precision");

                    b.Property<string>("Tag")
                        .HasColumnType("text");

                    b.Property<double>("Vat")
                        .HasColumnType("double precision");

                    b.Property<Guid>("VatId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("VoucherId")
                        .HasColumnType("uuid");

                    b.Property<double?>("VoucherValue")
                        .HasColumnType("double precision");

                    b.ToTable("SalesOrderItemFetchModel");
                });

            // Keyless status row; Id is the only required column.
            modelBuilder.Entity("Dralaza.Pos.Entities.SalesOrderModelStatus", b =>
                {
                    b.Property<Guid?>("EmployeeId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<int?>("ItemsCount")
                        .HasColumnType("integer");

                    b.Property<double?>("SubTotal")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("TableEmployeeId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("TableId")
                        .HasColumnType("uuid");

                    b.ToTable("SalesOrderModelStatus");
                });

            // Keyless payment item row; LastUpdated is the only nullable non-text column.
            modelBuilder.Entity("Dralaza.Pos.Entities.SalesOrderPaymentItemModelReport", b =>
                {
                    b.Property<double>("LastQuantity")
                        .HasColumnType("double precision");

                    b.Property<DateTime?>("LastUpdated")
                        .HasColumnType("timestamp without time zone");

                    b.Property<double>("LastUpdatedQuantity")
                        .HasColumnType("double precision");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<double>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<double>("TotalPrice")
                        .HasColumnType("double precision");

                    b.ToTable("SalesOrderPaymentItemModelReport");
                });

            // Keyless payment row; ApprovedBy is text here, while other order shapes carry it as a
            // uuid.
            modelBuilder.Entity("Dralaza.Pos.Entities.SalesOrderPaymentModelReport", b =>
                {
                    b.Property<string>("ApprovedBy")
                        .HasColumnType("text");

                    b.Property<string>("BankName")
                        .HasColumnType("text");

                    b.Property<string>("Code")
                        .HasColumnType("text");

                    b.Property<DateTime>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("DeliveryMethod")
                        .HasColumnType("text");

                    b.Property<string>("Description")
                        .HasColumnType("text");

                    b.Property<string>("EmployeeName")
                        .HasColumnType("text");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("LastUpdated")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("PaymentMethodText")
                        .HasColumnType("text");

                    b.Property<int?>("TableNumber")
                        .HasColumnType("integer");

                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.Property<double?>("Vat")
                        .HasColumnType("double precision");

                    b.ToTable("SalesOrderPaymentModelReport");
                });

            // Keyless download row mixing order and item columns.
            modelBuilder.Entity("Dralaza.Pos.Entities.SalesOrderPaymentModelReportDownload", b =>
                {
                    b.Property<string>("Code")
                        .HasColumnType("text");

                    b.Property<DateTime>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("EmployeeName")
                        .HasColumnType("text");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<double>("LastQuantity")
                        .HasColumnType("double precision");

                    b.Property<DateTime?>("LastUpdated")
                        .HasColumnType("timestamp without time zone");

                    b.Property<DateTime?>("LastUpdatedItem")
                        .HasColumnType("timestamp without time zone");

                    b.Property<double?>("LastUpdatedQuantity")
                        .HasColumnType("double precision");

                    b.Property<string>("ProductName")
                        .HasColumnType("text");

                    b.Property<double?>("ProductPrice")
                        .HasColumnType("double precision");

                    b.Property<double>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<double?>("TotalPrice")
                        .HasColumnType("double precision");

                    b.ToTable("SalesOrderPaymentModelReportDownload");
                });

            // Keyless single nullable Total.
            modelBuilder.Entity("Dralaza.Pos.Entities.SalesOrderPaymentTotalsModelReport", b =>
                {
                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("SalesOrderPaymentTotalsModelReport");
                });

            // Keyless relation item row with all columns required except the name.
            modelBuilder.Entity("Dralaza.Pos.Entities.SalesOrdersRelationItemsModel", b =>
                {
                    b.Property<Guid>("ProductId")
                        .HasColumnType("uuid");

                    b.Property<string>("ProductName")
                        .HasColumnType("text");

                    b.Property<double>("Quantity")
                        .HasColumnType("double precision");

                    b.ToTable("SalesOrdersRelationItemsModel");
                });

            // Keyless grouped-orders row; OrderIds is a single text column rather than a list of
            // uuid values.
            modelBuilder.Entity("Dralaza.Pos.Entities.SalesOrdersRelationModel", b =>
                {
                    b.Property<string>("EmployeeName")
                        .HasColumnType("text");

                    b.Property<DateTime>("MaxDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<DateTime>("MinDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<int>("NumberOrders")
                        .HasColumnType("integer");

                    b.Property<string>("OrderIds")
                        .HasColumnType("text");

                    b.Property<Guid>("OrdersRelationId")
                        .HasColumnType("uuid");

                    b.Property<int>("TableNumber")
                        .HasColumnType("integer");

                    b.Property<double>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("SalesOrdersRelationModel");
                });

            // Keyless employee and payment method total.
            modelBuilder.Entity("Dralaza.Pos.Entities.SalesPaymentMethods", b =>
                {
                    b.Property<string>("EmployeeName")
                        .HasColumnType("text");

                    b.Property<string>("PaymentMethod")
                        .HasColumnType("text");

                    b.Property<double>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("SalesPaymentMethods");
                });

            // Keyless pair of nullable FoodLimit and Total.
            modelBuilder.Entity("Dralaza.Pos.Entities.StaffOrderLimitModel", b =>
                {
                    b.Property<double?>("FoodLimit")
                        .HasColumnType("double precision");

                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("StaffOrderLimitModel");
                });

            // Stock quantity per product per Document; both links are required and cascade, and
            // Document exposes them as its Stocks collection.
            modelBuilder.Entity("Dralaza.Pos.Entities.Stock", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<Guid>("DocumentId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("ProductId")
                        .HasColumnType("uuid");

                    b.Property<double>("Quantity")
                        .HasColumnType("double precision");

                    b.HasKey("Id");

                    b.HasIndex("DocumentId");

                    b.HasIndex("ProductId");

                    b.ToTable("Stocks");
                });

            // Stock change line: Document and Product are required and cascade, EmployeeId is a
            // plain nullable uuid with no foreign key, and LastQuantity is nullable.
            modelBuilder.Entity("Dralaza.Pos.Entities.StockChangeItem", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<Guid>("DocumentId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("EmployeeId")
                        .HasColumnType("uuid");

                    b.Property<double?>("LastQuantity")
                        .HasColumnType("double precision");

                    b.Property<Guid>("ProductId")
                        .HasColumnType("uuid");

                    b.Property<double>("Quantity")
                        .HasColumnType("double precision");

                    b.HasKey("Id");

                    b.HasIndex("DocumentId");

                    b.HasIndex("ProductId");

                    b.ToTable("StockChangeItems");
                });

            // Keyless name and quantity pair.
            modelBuilder.Entity("Dralaza.Pos.Entities.StockChangesItemsReportModel", b =>
                {
                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<double>("Quantity")
                        .HasColumnType("double precision");

                    b.ToTable("StockChangesItemsReportModel");
                });

            // Keyless stock change header row.
            modelBuilder.Entity("Dralaza.Pos.Entities.StockChangesReportModel", b =>
                {
                    b.Property<string>("Code")
                        .HasColumnType("text");

                    b.Property<DateTime>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("Description")
                        .HasColumnType("text");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("PointEmployeeName")
                        .HasColumnType("text");

                    b.ToTable("StockChangesReportModel");
                });

            // Keyless graph row.
            modelBuilder.Entity("Dralaza.Pos.Entities.StockGraphModel", b =>
                {
                    b.Property<string>("ProductName")
                        .HasColumnType("text");

                    b.Property<double?>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<string>("Unit")
                        .HasColumnType("text");

                    b.ToTable("StockGraphModel");
                });

            // Keyed reset record with required Closed and Date and no relationships.
            modelBuilder.Entity("Dralaza.Pos.Entities.StockReset", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<bool>("Closed")
                        .HasColumnType("boolean");

                    b.Property<DateTime>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.HasKey("Id");

                    b.ToTable("StockReset");
                });

            // Keyless stock report row; Price, Quantity and LastStockMovementQuantity are
            // required.
            modelBuilder.Entity("Dralaza.Pos.Entities.StocksReportModel", b =>
                {
                    b.Property<DateTime?>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<DateTime?>("LastStockMovementDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<double>("LastStockMovementQuantity")
                        .HasColumnType("double precision");

                    b.Property<double>("Price")
                        .HasColumnType("double precision");

                    b.Property<string>("ProductInnerCode")
                        .HasColumnType("text");

                    b.Property<string>("ProductName")
                        .HasColumnType("text");

                    b.Property<double?>("PurchasePrice")
                        .HasColumnType("double precision");

                    b.Property<double>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<string>("Unit")
                        .HasColumnType("text");

                    b.ToTable("StocksReportModel");
                });

            // Table on a floor plan with an optional Employee and an optional TablePlan. ProductId
            // is a plain column with no foreign key, and the position and size columns are
            // required integers.
            modelBuilder.Entity("Dralaza.Pos.Entities.Table", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<bool>("Active")
                        .HasColumnType("boolean");

                    b.Property<bool>("Deleted")
                        .HasColumnType("boolean");

                    b.Property<Guid?>("EmployeeId")
                        .HasColumnType("uuid");

                    b.Property<int>("Height")
                        .HasColumnType("integer");

                    b.Property<string>("Icon")
                        .HasColumnType("text");

                    b.Property<string>("IdentifierCode")
                        .HasColumnType("text");

                    // Letter and Name are free text and Number has no unique index, so the
                    // database allows duplicate table numbers.
                    b.Property<string>("Letter")
                        .HasColumnType("text");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<int>("Number")
                        .HasColumnType("integer");

                    b.Property<int>("People")
                        .HasColumnType("integer");

                    b.Property<Guid?>("ProductId")
                        .HasColumnType("uuid");

                    b.Property<string>("SpotId")
                        .HasColumnType("text");

                    b.Property<int>("Status")
                        .HasColumnType("integer");

                    b.Property<Guid?>("TablePlanId")
                        .HasColumnType("uuid");

                    b.Property<int>("TableX")
                        .HasColumnType("integer");

                    b.Property<int>("TableY")
                        .HasColumnType("integer");

                    b.Property<int>("Width")
                        .HasColumnType("integer");

                    b.HasKey("Id");

                    b.HasIndex("EmployeeId");

                    b.HasIndex("TablePlanId");

                    b.ToTable("Tables");
                });

            // Keyless table row with totals; most columns are required, including ActiveTotal,
            // LastDayTotal and OrderRank.
            modelBuilder.Entity("Dralaza.Pos.Entities.TableFetchModel", b =>
                {
                    b.Property<double>("ActiveTotal")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("EmployeeId")
                        .HasColumnType("uuid");

                    b.Property<string>("EmployeeName")
                        .HasColumnType("text");

                    b.Property<bool>("HasTransfers")
                        .HasColumnType("boolean");

                    b.Property<int>("Height")
                        .HasColumnType("integer");

                    b.Property<string>("Icon")
                        .HasColumnType("text");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("IdentifierCode")
                        .HasColumnType("text");

                    b.Property<double>("LastDayTotal")
                        .HasColumnType("double precision");

                    b.Property<string>("Letter")
                        .HasColumnType("text");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<int>("Number")
                        .HasColumnType("integer");

                    b.Property<int>("OrderRank")
                        .HasColumnType("integer");

                    b.Property<Guid?>("ProductId")
                        .HasColumnType("uuid");

                    b.Property<string>("SpotId")
                        .HasColumnType("text");

                    b.Property<int>("Status")
                        .HasColumnType("integer");

                    b.Property<Guid?>("TablePlanId")
                        .HasColumnType("uuid");

                    b.Property<int>("TableX")
                        .HasColumnType("integer");

                    b.Property<int>("TableY")
                        .HasColumnType("integer");

                    b.Property<int>("Width")
                        .HasColumnType("integer");

                    b.ToTable("TableFetchModel");
                });

            // Keyless mobile order row; Date, EmployeeId, Id, Number, Status and Total are
            // required.
            modelBuilder.Entity("Dralaza.Pos.Entities.TableOrdersMobileFlat", b =>
                {
                    b.Property<Guid?>("ComboParentId")
                        .HasColumnType("uuid");

                    b.Property<DateTime>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<int?>("DeliveryType")
                        .HasColumnType("integer");

                    b.Property<Guid>("EmployeeId")
                        .HasColumnType("uuid");

                    b.Property<string>("EmployeeName")
                        .HasColumnType("text");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<bool?>("IsMultiCombo")
                        .HasColumnType("boolean");

                    b.Property<Guid?>("ItemId")
                        .HasColumnType("uuid");

                    b.Property<DateTime?>("ItemLastUpdated")
                        .HasColumnType("timestamp without time zone");

                    b.Property<DateTime?>("LastUpdated")
                        .HasColumnType("timestamp without time zone");

                    b.Property<double?>("LastUpdatedQuantity")
                        .HasColumnType("double precision");

                    b.Property<int>("Number")
                        .HasColumnType("integer");

                    b.Property<double?>("PricePerUnit")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("ProductId")
                        .HasColumnType("uuid");

                    b.Property<string>("ProductName")
                        .HasColumnType("text");

                    b.Property<double?>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<int>("Status")
                        .HasColumnType("integer");

                    b.Property<double>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("TableOrdersMobileFlat");
                });

            // Floor plan record; Table points at it through an optional TablePlanId.
            modelBuilder.Entity("Dralaza.Pos.Entities.TablePlan", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<bool>("Active")
                        .HasColumnType("boolean");

                    b.Property<bool>("AutoOrder")
                        .HasColumnType("boolean");

                    b.Property<bool>("DefaultPlan")
                        .HasColumnType("boolean");

                    b.Property<bool>("Deleted")
                        .HasColumnType("boolean");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<int?>("Order")
                        .HasColumnType("integer");

                    b.HasKey("Id");

                    b.ToTable("TablePlans");
                });

            // Keyless plan row with a required CountTables.
            modelBuilder.Entity("Dralaza.Pos.Entities.TablePlansModel", b =>
                {
                    b.Property<bool>("Active")
                        .HasColumnType("boolean");

                    b.Property<bool>("AutoOrder")
                        .HasColumnType("boolean");

                    b.Property<int>("CountTables")
                        .HasColumnType("integer");

                    b.Property<bool>("DefaultPlan")
                        .HasColumnType("boolean");

                    b.Property<bool>("Deleted")
                        .HasColumnType("boolean");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<int?>("Order")
                        .HasColumnType("integer");

                    b.ToTable("TablePlansModel");
                });

            // Records moving a SalesOrder between tables and employees. All five links are
            // required and cascade, so deleting either employee, either table or the order deletes
            // the transfer row.
            modelBuilder.Entity("Dralaza.Pos.Entities.TableTransfer", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<DateTime>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<Guid>("FromEmployeeId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("FromTableId")
                        .HasColumnType("uuid");

                    b.Property<string>("Reason")
                        .HasColumnType("text");

                    b.Property<Guid>("SalesOrderId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("ToEmployeeId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("ToTableId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("FromEmployeeId");

                    b.HasIndex("FromTableId");

                    b.HasIndex("SalesOrderId");

                    b.HasIndex("ToEmployeeId");

                    b.HasIndex("ToTableId");

                    b.ToTable("TableTransfers");
                });

            // Same columns, links and indexes as TableTransfer but kept in its own table, with the
            // same cascades.
            modelBuilder.Entity("Dralaza.Pos.Entities.TableTransfersLog", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<DateTime>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<Guid>("FromEmployeeId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("FromTableId")
                        .HasColumnType("uuid");

                    b.Property<string>("Reason")
                        .HasColumnType("text");

                    b.Property<Guid>("SalesOrderId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("ToEmployeeId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("ToTableId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("FromEmployeeId");

                    b.HasIndex("FromTableId");

                    b.HasIndex("SalesOrderId");

                    b.HasIndex("ToEmployeeId");

                    b.HasIndex("ToTableId");

                    b.ToTable("TableTransfersLog");
                });

            // Keyless single required Total; the table name is plural.
            modelBuilder.Entity("Dralaza.Pos.Entities.TotalModel", b =>
                {
                    b.Property<double>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("TotalModels");
                });

            // Keyless transaction detail; Type is nullable, the amounts required.
            modelBuilder.Entity("Dralaza.Pos.Entities.TransactionDetail", b =>
                {
                    b.Property<DateTime>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<double>("SubTotal")
                        .HasColumnType("double precision");

                    b.Property<int?>("Type")
                        .HasColumnType("integer");

                    b.Property<double>("VatAmount")
                        .HasColumnType("double precision");

                    b.ToTable("TransactionDetails");
                });

            // Keyless grouped transaction; Type is required, the amounts nullable.
            modelBuilder.Entity("Dralaza.Pos.Entities.Transactions", b =>
                {
                    b.Property<DateTime>("GroupedDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<double?>("SubTotal")
                        .HasColumnType("double precision");

                    b.Property<int>("Type")
                        .HasColumnType("integer");

                    b.Property<double?>("VatAmount")
                        .HasColumnType("double precision");

                    b.ToTable("Transactions");
                });

            // Keyless grouped transaction item row.
            modelBuilder.Entity("Dralaza.Pos.Entities.TransactionsItem", b =>
                {
                    b.Property<double>("AveragePrice")
                        .HasColumnType("double precision");

                    b.Property<DateTime>("GroupedDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<double>("SubTotal")
                        .HasColumnType("double precision");

                    b.Property<int?>("Type")
                        .HasColumnType("integer");

                    b.Property<double>("VatAmount")
                        .HasColumnType("double precision");

                    b.ToTable("TransactionsItems");
                });

            // Identity user mapped to AspNetUsers, with the standard identity columns plus Active,
            // Deleted, DisplayControllerPermission, OneTimeUse, Pin, PushToken and CreatedDate.
            modelBuilder.Entity("Dralaza.Pos.Entities.User", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<int>("AccessFailedCount")
                        .HasColumnType("integer");

                    b.Property<bool>("Active")
                        .HasColumnType("boolean");

                    // Concurrency token, checked on update and delete the same way as on Role.
                    b.Property<string>("ConcurrencyStamp")
                        .IsConcurrencyToken()
                        .HasColumnType("text");

                    b.Property<DateTime?>("CreatedDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<bool>("Deleted")
                        .HasColumnType("boolean");

                    b.Property<bool>("DisplayControllerPermission")
                        .HasColumnType("boolean");

                    b.Property<string>("Email")
                        .HasMaxLength(256)
                        .HasColumnType("character varying(256)");

                    b.Property<bool>("EmailConfirmed")
                        .HasColumnType("boolean");

                    b.Property<bool>("LockoutEnabled")
                        .HasColumnType("boolean");

                    // LockoutEnd is a DateTimeOffset stored as timestamp with time zone, unlike
                    // the other date columns in this model; PostgreSQL keeps it as an instant in
                    // UTC.
                    b.Property<DateTimeOffset?>("LockoutEnd")
                        .HasColumnType("timestamp with time zone");

                    b.Property<string>("NormalizedEmail")
                        .HasMaxLength(256)
                        .HasColumnType("character varying(256)");

                    b.Property<string>("NormalizedUserName")
                        .HasMaxLength(256)
                        .HasColumnType("character varying(256)");

                    b.Property<bool>("OneTimeUse")
                        .HasColumnType("boolean");

                    b.Property<string>("PasswordHash")
                        .HasColumnType("text");

                    b.Property<string>("PhoneNumber")
                        .HasColumnType("text");

                    b.Property<bool>("PhoneNumberConfirmed")
                        .HasColumnType("boolean");

                    b.Property<string>("Pin")
                        .HasColumnType("text");

                    b.Property<string>("PushToken")
                        .HasColumnType("text");

                    b.Property<string>("SecurityStamp")
                        .HasColumnType("text");

                    b.Property<bool>("TwoFactorEnabled")
                        .HasColumnType("boolean");

                    b.Property<string>("UserName")
                        .HasMaxLength(256)
                        .HasColumnType("character varying(256)");

                    b.HasKey("Id");

                    // EmailIndex is not unique, so two users may share a NormalizedEmail in the
                    // database, while UserNameIndex below is unique.
                    b.HasIndex("NormalizedEmail")
                        .HasDatabaseName("EmailIndex");

                    b.HasIndex("NormalizedUserName")
                        .IsUnique()
                        .HasDatabaseName("UserNameIndex");

                    b.ToTable("AspNetUsers", (string)null);
                });

            // User claim with an identity-generated integer key; the User link is required and
            // cascades.
            modelBuilder.Entity("Dralaza.Pos.Entities.UserClaim", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("integer");

                    NpgsqlPropertyBuilderExtensions.UseIdentityByDefaultColumn(b.Property<int>("Id"));

                    b.Property<string>("ClaimType")
                        .HasColumnType("text");

                    b.Property<string>("ClaimValue")
                        .HasColumnType("text");

                    b.Property<Guid>("UserId")
                        .HasColumnType("uuid");

                    b.HasKey("Id");

                    b.HasIndex("UserId");

                    b.ToTable("AspNetUserClaims", (string)null);
                });

            // Composite key: a provider and provider key pair can belong to only one user.
            modelBuilder.Entity("Dralaza.Pos.Entities.UserLogin", b =>
                {
                    b.Property<string>("LoginProvider")
                        .HasColumnType("text");

                    b.Property<string>("ProviderKey")
                        .HasColumnType("text");

                    b.Property<string>("ProviderDisplayName")
                        .HasColumnType("text");

                    b.Property<Guid>("UserId")
                        .HasColumnType("uuid");

                    b.HasKey("LoginProvider", "ProviderKey");

                    b.HasIndex("UserId");

                    b.ToTable("AspNetUserLogins", (string)null);
                });

            // The key is the (UserId, RoleId) pair, so a user holds a role at most once; Id is an
            // extra required column outside the key and is not unique.
            modelBuilder.Entity("Dralaza.Pos.Entities.UserRole", b =>
                {
                    b.Property<Guid>("UserId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("RoleId")
                        .HasColumnType("uuid");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.HasKey("UserId", "RoleId");

                    b.HasIndex("RoleId");

                    b.ToTable("AspNetUserRoles", (string)null);
                });

            // Composite key of user, provider and token name, so each user has one token per name
            // per provider.
            modelBuilder.Entity("Dralaza.Pos.Entities.UserToken", b =>
                {
                    b.Property<Guid>("UserId")
                        .HasColumnType("uuid");

                    b.Property<string>("LoginProvider")
                        .HasColumnType("text");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<string>("Value")
                        .HasColumnType("text");

                    b.HasKey("UserId", "LoginProvider", "Name");

                    b.ToTable("AspNetUserTokens", (string)null);
                });

            // Keyless user listing row; Id is the only required column.
            modelBuilder.Entity("Dralaza.Pos.Entities.UsersModel", b =>
                {
                    b.Property<DateTime?>("CreatedDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<string>("RoleName")
                        .HasColumnType("text");

                    b.ToTable("UsersModel");
                });

            // VAT rate record with a required double Level and a Deleted flag. DocumentItem links
            // to it with a required cascade, so deleting a Vat row deletes the items that use it.
            modelBuilder.Entity("Dralaza.Pos.Entities.Vat", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<bool>("Deleted")
                        .HasColumnType("boolean");

                    b.Property<double>("Level")
                        .HasColumnType("double precision");

                    b.HasKey("Id");

                    b.ToTable("Vats");
                });

            // Keyless VAT product row with every column nullable.
            modelBuilder.Entity("Dralaza.Pos.Entities.VatReportProductsListModel", b =>
                {
                    b.Property<DateTime?>("LastUpdated")
                        .HasColumnType("timestamp without time zone");

                    b.Property<double?>("Level")
                        .HasColumnType("double precision");

                    b.Property<string>("ProductName")
                        .HasColumnType("text");

                    b.Property<double?>("Quantity")
                        .HasColumnType("double precision");

                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("VatReportProductsListModel");
                });

            // Keyless VAT totals.
            modelBuilder.Entity("Dralaza.Pos.Entities.VatReportTotalsModel", b =>
                {
                    b.Property<double?>("Level")
                        .HasColumnType("double precision");

                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("VatReportTotalsModel");
                });

            // Supplier record; VendorPurchase points at it through an optional VendorId.
            modelBuilder.Entity("Dralaza.Pos.Entities.Vendor", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<bool>("Active")
                        .HasColumnType("boolean");

                    b.Property<string>("Address")
                        .HasColumnType("text");

                    b.Property<string>("BusinessNumber")
                        .HasColumnType("text");

                    b.Property<string>("ContactPerson")
                        .HasColumnType("text");

                    b.Property<bool>("Deleted")
                        .HasColumnType("boolean");

                    b.Property<string>("Email")
                        .HasColumnType("text");

                    b.Property<string>("FiscalNumber")
                        .HasColumnType("text");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<string>("Telephone")
                        .HasColumnType("text");

                    b.Property<string>("VatNumber")
                        .HasColumnType("text");

                    b.Property<string>("Website")
                        .HasColumnType("text");

                    b.HasKey("Id");

                    b.ToTable("Vendors");
                });

            // Keyless purchase list row; Id and Status are required.
            modelBuilder.Entity("Dralaza.Pos.Entities.VendorPurchaseListModel", b =>
                {
                    b.Property<string>("Code")
                        .HasColumnType("text");

                    b.Property<DateTime?>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("Description")
                        .HasColumnType("text");

                    b.Property<Guid?>("EmployeeId")
                        .HasColumnType("uuid");

                    b.Property<string>("EmployeeName")
                        .HasColumnType("text");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<DateTime?>("InvoiceDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("InvoiceNumber")
                        .HasColumnType("text");

                    b.Property<double?>("PurchaseInvoicePayment")
                        .HasColumnType("double precision");

                    b.Property<int>("Status")
                        .HasColumnType("integer");

                    b.Property<double?>("SubTotal")
                        .HasColumnType("double precision");

                    b.Property<double?>("VatAmount")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("VendorId")
                        .HasColumnType("uuid");

                    b.Property<string>("VendorName")
                        .HasColumnType("text");

                    b.ToTable("VendorPurchaseListModel");
                });

            // Keyless totals, both nullable.
            modelBuilder.Entity("Dralaza.Pos.Entities.VendorPurchaseListTotalsModel", b =>
                {
                    b.Property<double?>("PurchaseInvoicePaymentTotal")
                        .HasColumnType("double precision");

                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.ToTable("VendorPurchaseListTotalsModel");
                });

            // Keyless purchase item row, all numbers required.
            modelBuilder.Entity("Dralaza.Pos.Entities.VendorPurchasesItemsReportModel", b =>
                {
                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<double>("PricePerUnit")
                        .HasColumnType("double precision");

                    b.Property<double>("Quantity")
                        .HasColumnType("double precision");

                    b.ToTable("VendorPurchasesItemsReportModel");
                });

            // Keyless purchase row; Date and Id are required.
            modelBuilder.Entity("Dralaza.Pos.Entities.VendorPurchasesReportModel", b =>
                {
                    b.Property<string>("Code")
                        .HasColumnType("text");

                    b.Property<DateTime>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("Description")
                        .HasColumnType("text");

                    b.Property<Guid>("Id")
                        .HasColumnType("uuid");

                    b.Property<DateTime?>("InvoiceDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("InvoiceNumber")
                        .HasColumnType("text");

                    b.Property<double?>("PurchaseInvoicePayment")
                        .HasColumnType("double precision");

                    b.Property<double?>("SubTotal")
                        .HasColumnType("double precision");

                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.Property<double?>("Vat")
                        .HasColumnType("double precision");

                    b.Property<string>("VendorName")
                        .HasColumnType("text");

                    b.ToTable("VendorPurchasesReportModel");
                });

            // Keyless totals, all nullable.
            modelBuilder.Entity("Dralaza.Pos.Entities.VendorPurchasesReportTotalsModel", b =>
                {
                    b.Property<double?>("PurchaseInvoicePayment")
                        .HasColumnType("double precision");

                    b.Property<double?>("SubTotal")
                        .HasColumnType("double precision");

                    b.Property<double?>("Total")
                        .HasColumnType("double precision");

                    b.Property<double?>("VatAmount")
                        .HasColumnType("double precision");

                    b.ToTable("VendorPurchasesReportTotalsModel");
                });

            // Voucher with a required double Value; ProductsVouchers links to it with a required
            // cascade.
            modelBuilder.Entity("Dralaza.Pos.Entities.Voucher", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<bool>("Active")
                        .HasColumnType("boolean");

                    b.Property<string>("Name")
                        .HasColumnType("text");

                    b.Property<double>("Value")
                        .HasColumnType("double precision");

                    b.HasKey("Id");

                    b.ToTable("Vouchers");
                });

            // Expense booked against a shift: the link to EmployeeClockTime through
            // EmployeeClockinId is required and cascades, so deleting a clock time deletes its
            // expenses.
            modelBuilder.Entity("Dralaza.Pos.Entities.WaiterExpense", b =>
                {
                    b.Property<Guid>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("uuid");

                    b.Property<double>("Amount")
                        .HasColumnType("double precision");

                    b.Property<DateTime>("Date")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("Description")
                        .HasColumnType("text");

                    b.Property<Guid>("EmployeeClockinId")
                        .HasColumnType("uuid");

                    b.Property<string>("Item")
                        .HasColumnType("text");

                    b.Property<double?>("Quantity")
                        .HasColumnType("double precision");

                    b.HasKey("Id");

                    b.HasIndex("EmployeeClockinId");

                    b.ToTable("WaiterExpenses");
                });

            // Payment subtype of Document, stored in Documents with Discriminator "Payment".
            modelBuilder.Entity("Dralaza.Pos.Entities.Payment", b =>
                {
                    b.HasBaseType("Dralaza.Pos.Entities.Document");

                    // DocumentId here is a link from a Payment row to another Document row in the
                    // same table; it is optional.
                    b.Property<Guid?>("DocumentId")
                        .HasColumnType("uuid");

                    // Payment keeps the plain column names EmployeeId and TableId, while the other
                    // subtypes map their own EmployeeId and TableId to prefixed names below.
                    b.Property<Guid?>("EmployeeId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("FreePaymentApprovedBy")
                        .HasColumnType("uuid");

                    // Non-nullable in C#, but as a table-per-hierarchy subtype column it is
                    // nullable in the database and holds NULL on rows of other types.
                    b.Property<bool>("NoVat")
                        .HasColumnType("boolean");

                    b.Property<int>("PaymentMethod")
                        .HasColumnType("integer");

                    b.Property<int>("PaymentType")
                        .HasColumnType("integer");

                    b.Property<bool>("RegularInvoice")
                        .HasColumnType("boolean");

                    b.Property<Guid?>("TableId")
                        .HasColumnType("uuid");

                    b.HasIndex("DocumentId");

                    b.HasIndex("EmployeeId");

                    b.HasIndex("TableId");

                    b.HasDiscriminator().HasValue("Payment");
                });

            // SalesOrder subtype of Document, stored in Documents with Discriminator "SalesOrder".
            modelBuilder.Entity("Dralaza.Pos.Entities.SalesOrder", b =>
                {
                    b.HasBaseType("Dralaza.Pos.Entities.Document");

                    b.Property<Guid?>("ApprovedBy")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("ClientId")
                        .HasColumnType("uuid");

                    b.Property<Guid?>("DeliveryClientId")
                        .HasColumnType("uuid");

                    b.Property<bool?>("DeliveryCompleted")
                        .HasColumnType("boolean");

                    b.Property<Guid?>("DeliveryEmployeeId")
                        .HasColumnType("uuid");

                    b.Property<string>("DeliveryLocation")
                        .HasColumnType("text");

                    // Required in C#, so every SalesOrder carries a value, but nullable in the
                    // shared table.
                    b.Property<int>("DeliveryType")
                        .HasColumnType("integer");

                    b.Property<double?>("DuePaymentPayed")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("EmployeeId")
                        .HasColumnType("uuid");

                    b.Property<double?>("EmployeeTip")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("InvoiceClientId")
                        .HasColumnType("uuid");

                    b.Property<bool>("IssuedFiscal")
                        .HasColumnType("boolean");

                    b.Property<bool>("IssuedFiscalCopy")
                        .HasColumnType("boolean");

                    b.Property<bool>("IssuedTotalOrdersInvoice")
                        .HasColumnType("boolean");

                    b.Property<int>("NrPeople")
                        .HasColumnType("integer");

                    // OrdersRelationId, ReservationId and InvoiceClientId are plain nullable uuid
                    // columns with no foreign keys in this model.
                    b.Property<Guid?>("OrdersRelationId")
                        .HasColumnType("uuid");

                    b.Property<int?>("RegularInvoiceNumber")
                        .HasColumnType("integer");

                    b.Property<Guid?>("ReservationId")
                        .HasColumnType("uuid");

                    b.Property<bool?>("ReturnFlag")
                        .HasColumnType("boolean");

                    b.Property<Guid?>("TableId")
                        .HasColumnType("uuid");

                    b.HasIndex("DeliveryClientId");

                    b.HasIndex("DeliveryEmployeeId");

                    b.HasIndex("EmployeeId");

                    b.HasIndex("TableId");

                    // Payment already owns the EmployeeId and TableId columns of Documents, so
                    // this subtype stores its own as SalesOrder_EmployeeId and SalesOrder_TableId.
                    // For a SalesOrder row, the employee sits in SalesOrder_EmployeeId and the
                    // plain EmployeeId column is NULL.
                    b.ToTable("Documents", t =>
                        {
                            t.Property("EmployeeId")
                                .HasColumnName("SalesOrder_EmployeeId");

                            t.Property("TableId")
                                .HasColumnName("SalesOrder_TableId");
                        });

                    b.HasDiscriminator().HasValue("SalesOrder");
                });

            // StockChange subtype of Document with Discriminator "StockChange".
            modelBuilder.Entity("Dralaza.Pos.Entities.StockChange", b =>
                {
                    b.HasBaseType("Dralaza.Pos.Entities.Document");

                    b.Property<Guid?>("EmployeeId")
                        .HasColumnType("uuid");

                    b.Property<bool>("IsStockReset")
                        .HasColumnType("boolean");

                    b.Property<string>("PointEmployeeName")
                        .HasColumnType("text");

                    b.HasIndex("EmployeeId");

                    // Its EmployeeId is stored as StockChange_EmployeeId, a separate column from
                    // the Payment and SalesOrder ones.
                    b.ToTable("Documents", t =>
                        {
                            t.Property("EmployeeId")
                                .HasColumnName("StockChange_EmployeeId");
                        });

                    b.HasDiscriminator().HasValue("StockChange");
                });

            // VendorPurchase subtype of Document with Discriminator "VendorPurchase".
            modelBuilder.Entity("Dralaza.Pos.Entities.VendorPurchase", b =>
                {
                    b.HasBaseType("Dralaza.Pos.Entities.Document");

                    b.Property<Guid?>("EmployeeId")
                        .HasColumnType("uuid");

                    b.Property<bool>("Expense")
                        .HasColumnType("boolean");

                    b.Property<DateTime?>("InvoiceDate")
                        .HasColumnType("timestamp without time zone");

                    b.Property<string>("InvoiceNumber")
                        .HasColumnType("text");

                    b.Property<double?>("PurchaseInvoicePayment")
                        .HasColumnType("double precision");

                    b.Property<Guid?>("VendorId")
                        .HasColumnType("uuid");

                    b.HasIndex("EmployeeId");

                    b.HasIndex("VendorId");

                    // Its EmployeeId is stored as VendorPurchase_EmployeeId.
                    b.ToTable("Documents", t =>
                        {
                            t.Property("EmployeeId")
                                .HasColumnName("VendorPurchase_EmployeeId");
                        });

                    b.HasDiscriminator().HasValue("VendorPurchase");
                });

            // SalesOrderItem subtype of DocumentItem with Discriminator "SalesOrderItem". Besides
            // the inherited required DocumentId it has a required SalesOrderId, so each row
            // references both columns, each with its own cascading foreign key.
            modelBuilder.Entity("Dralaza.Pos.Entities.SalesOrderItem", b =>
                {
                    b.HasBaseType("Dralaza.Pos.Entities.DocumentItem");

                    b.Property<Guid?>("ComboParentId")
                        .HasColumnType("uuid");

                    b.Property<bool?>("Damaged")
                        .HasColumnType("boolean");

                    b.Property<string>("Description")
                        .HasColumnType("text");

                    b.Property<bool?>("HappyHourFlag")
                        .HasColumnType("boolean");

                    // Required double, nullable in the shared DocumentItems table.
                    b.Property<double>("IndexNumber")
                        .HasColumnType("double precision");

                    b.Property<bool>("IsComboItem")
                        .HasColumnType("boolean");

                    b.Property<bool>("IsPrinted")
                        .HasColumnType("boolean");

                    b.Property<bool?>("ReturnFlag")
                        .HasColumnType("boolean");

                    b.Property<Guid>("SalesOrderId")
                        .HasColumnType("uuid");

                    b.Property<double>("ScreenLastQuantity")
                        .HasColumnType("double precision");

                    b.Property<bool?>("ServiceFee")
                        .HasColumnType("boolean");

                    b.Property<double?>("VoucherValue")
                        .HasColumnType("double precision");

                    // ComboParentId links an item to another item of the same table; the index
                    // backs that self-reference.
                    b.HasIndex("ComboParentId");

                    b.HasIndex("SalesOrderId");

                    b.HasDiscriminator().HasValue("SalesOrderItem");
                });

            // VendorPurchaseItem adds no columns; it only sets Discriminator to
            // "VendorPurchaseItem".
            modelBuilder.Entity("Dralaza.Pos.Entities.VendorPurchaseItem", b =>
                {
                    b.HasBaseType("Dralaza.Pos.Entities.DocumentItem");

                    b.HasDiscriminator().HasValue("VendorPurchaseItem");
                });

            // Second pass: foreign keys and reference navigations. A required link with Cascade
            // makes PostgreSQL delete dependents with their principal. An optional link without
            // OnDelete uses EF Core's default ClientSetNull: EF Core nulls the key on tracked
            // dependents, but the database does not cascade, so deleting a principal still
            // referenced by untracked rows fails.
            modelBuilder.Entity("Dralaza.Pos.Entities.Audit", b =>
                {
                    // WithMany("Audits") names the collection on AuditEvent that the third pass
                    // lists; deleting an event deletes its audits.
                    b.HasOne("Dralaza.Pos.Entities.AuditEvent", "AuditEvent")
                        .WithMany("Audits")
                        .HasForeignKey("AuditEventId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("AuditEvent");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.AuditEvent", b =>
                {
                    // WithMany() with no name means User has no collection of audit events.
                    b.HasOne("Dralaza.Pos.Entities.User", "User")
                        .WithMany()
                        .HasForeignKey("UserId1");

                    b.Navigation("User");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.Bank", b =>
                {
                    b.HasOne("Dralaza.Pos.Entities.Country", "Country")
                        .WithMany()
                        .HasForeignKey("CountryId");

                    b.Navigation("Country");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.CreateReservationModel", b =>
                {
                    // Both links are optional on a type with no key, so these rows only refer
                    // outward and are never targets of other links.
                    b.HasOne("Dralaza.Pos.Entities.ReservationClient", "ReservationClient")
                        .WithMany()
                        .HasForeignKey("ReservationClientId");

                    b.HasOne("Dralaza.Pos.Entities.Reservation", "Reservation")
                        .WithMany()
                        .HasForeignKey("ReservationId");

                    b.Navigation("Reservation");

                    b.Navigation("ReservationClient");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.Document", b =>
                {
                    // The Bank link is declared once on the base type and holds for every document
                    // subtype.
                    b.HasOne("Dralaza.Pos.Entities.Bank", "Bank")
                        .WithMany()
                        .HasForeignKey("BankId");

                    b.Navigation("Bank");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.DocumentItem", b =>
                {
                    // Items is the collection on Document. With all three links cascading,
                    // deleting one Product removes every sales and purchase item for it across all
                    // documents.
                    b.HasOne("Dralaza.Pos.Entities.Document", "Document")
                        .WithMany("Items")
                        .HasForeignKey("DocumentId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("Dralaza.Pos.Entities.Product", "Product")
                        .WithMany()
                        .HasForeignKey("ProductId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("Dralaza.Pos.Entities.Vat", "Vat")
                        .WithMany()
                        .HasForeignKey("VatId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Document");

                    b.Navigation("Product");

                    b.Navigation("Vat");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.Employee", b =>
                {
                    // Deleting a User deletes the Employee, which in turn cascades to
                    // EmployeeClockTimes, WaiterExpenses, TableTransfers and TableTransfersLog
                    // rows that reference that employee.
                    b.HasOne("Dralaza.Pos.Entities.User", "User")
                        .WithMany()
                        .HasForeignKey("UserId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("User");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.EmployeeClockTime", b =>
                {
                    // Required Employee with cascade, while the User link below is optional and
                    // does not cascade.
                    b.HasOne("Dralaza.Pos.Entities.Employee", "Employee")
                        .WithMany()
                        .HasForeignKey("EmployeeId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("Dralaza.Pos.Entities.User", "User")
                        .WithMany()
                        .HasForeignKey("UserId");

                    b.Navigation("Employee");

                    b.Navigation("User");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.FiscalPrinterType", b =>
                {
                    b.HasOne("Dralaza.Pos.Entities.Country", "Country")
                        .WithMany()
                        .HasForeignKey("CountryId");

                    b.Navigation("Country");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.GeneralPrinter", b =>
                {
                    // Deleting a Printer deletes its GeneralPrinter rows.
                    b.HasOne("Dralaza.Pos.Entities.Printer", "Printer")
                        .WithMany()
                        .HasForeignKey("PrinterId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Printer");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.Language", b =>
                {
                    b.HasOne("Dralaza.Pos.Entities.Country", "Country")
                        .WithMany()
                        .HasForeignKey("CountryId");

                    b.Navigation("Country");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.Menu", b =>
                {
                    // Self-reference; Children is the inverse collection listed in the third pass.
                    // Deleting a parent menu is blocked by the database while untracked children
                    // point at it.
                    b.HasOne("Dralaza.Pos.Entities.Menu", "Parent")
                        .WithMany("Children")
                        .HasForeignKey("ParentId");

                    b.Navigation("Parent");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.MenuItem", b =>
                {
                    // MenuItems is the collection on Menu; deleting a Menu or a Product deletes
                    // the join rows.
                    b.HasOne("Dralaza.Pos.Entities.Menu", "Menu")
                        .WithMany("MenuItems")
                        .HasForeignKey("MenuId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("Dralaza.Pos.Entities.Product", "Product")
                        .WithMany()
                        .HasForeignKey("ProductId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Menu");

                    b.Navigation("Product");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.PaymentHistory", b =>
                {
                    // Deleting a Document deletes its payment history; Document has no collection
                    // for it.
                    b.HasOne("Dralaza.Pos.Entities.Document", "Document")
                        .WithMany()
                        .HasForeignKey("DocumentId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Document");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.PosConfiguration", b =>
                {
                    // Nine optional links. Five of them go to Printer in different roles, each
                    // with its own column, so one printer may fill several roles; deleting a
                    // referenced printer is blocked by the database unless tracked configurations
                    // are nulled first.
                    b.HasOne("Dralaza.Pos.Entities.Bank", "Bank")
                        .WithMany()
                        .HasForeignKey("BankId");

                    b.HasOne("Dralaza.Pos.Entities.Printer", "ComboPrinter")
                        .WithMany()
                        .HasForeignKey("ComboPrinterId");

                    b.HasOne("Dralaza.Pos.Entities.Country", "Country")
                        .WithMany()
                        .HasForeignKey("CountryId");

                    b.HasOne("Dralaza.Pos.Entities.Vat", "DefaultVat")
                        .WithMany()
                        .HasForeignKey("DefaultVatId");

                    b.HasOne("Dralaza.Pos.Entities.Printer", "FiscalPrinter")
                        .WithMany()
                        .HasForeignKey("FiscalPrinterId");

                    b.HasOne("Dralaza.Pos.Entities.Language", "Language")
                        .WithMany()
                        .HasForeignKey("LanguageId");

                    b.HasOne("Dralaza.Pos.Entities.Printer", "NonFiscalInvoicePrinter")
                        .WithMany()
                        .HasForeignKey("NonFiscalInvoicePrinterId");

                    b.HasOne("Dralaza.Pos.Entities.Printer", "NonFiscalPrinter")
                        .WithMany()
                        .HasForeignKey("NonFiscalPrinterId");

                    b.HasOne("Dralaza.Pos.Entities.Printer", "RegularInvoicePrinter")
                        .WithMany()
                        .HasForeignKey("RegularInvoicePrinterId");

                    b.Navigation("Bank");

                    b.Navigation("ComboPrinter");

                    b.Navigation("Country");

                    b.Navigation("DefaultVat");

                    b.Navigation("FiscalPrinter");

                    b.Navigation("Language");

                    b.Navigation("NonFiscalInvoicePrinter");

                    b.Navigation("NonFiscalPrinter");

                    b.Navigation("RegularInvoicePrinter");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.PriceListItem", b =>
                {
                    // Deleting either the list or the product deletes the price rows.
                    b.HasOne("Dralaza.Pos.Entities.PriceList", "PriceList")
                        .WithMany()
                        .HasForeignKey("PriceListId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("Dralaza.Pos.Entities.Product", "Product")
                        .WithMany()
                        .HasForeignKey("ProductId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("PriceList");

                    b.Navigation("Product");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.Printer", b =>
                {
                    b.HasOne("Dralaza.Pos.Entities.FiscalPrinterType", "FiscalPrinterType")
                        .WithMany()
                        .HasForeignKey("FiscalPrinterTypeId");

                    b.Navigation("FiscalPrinterType");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.Product", b =>
                {
                    // All four product links are optional, so a product can exist with no
                    // category, maker, unit or VAT rate.
                    b.HasOne("Dralaza.Pos.Entities.ProductCategory", "Category")
                        .WithMany()
                        .HasForeignKey("CategoryId");

                    b.HasOne("Dralaza.Pos.Entities.Maker", "Maker")
                        .WithMany()
                        .HasForeignKey("MakerId");

                    b.HasOne("Dralaza.Pos.Entities.ProductUnit", "Unit")
                        .WithMany()
                        .HasForeignKey("UnitId");

                    b.HasOne("Dralaza.Pos.Entities.Vat", "Vat")
                        .WithMany()
                        .HasForeignKey("VatId");

                    b.Navigation("Category");

                    b.Navigation("Maker");

                    b.Navigation("Unit");

                    b.Navigation("Vat");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.ProductAddon", b =>
                {
                    // Two optional links to the same Products table, told apart by ParentProductId
                    // and ProductId.
                    b.HasOne("Dralaza.Pos.Entities.Product", "ParentProduct")
                        .WithMany()
                        .HasForeignKey("ParentProductId");

                    b.HasOne("Dralaza.Pos.Entities.Product", "Product")
                        .WithMany()
                        .HasForeignKey("ProductId");

                    b.Navigation("ParentProduct");

                    b.Navigation("Product");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.ProductCategory", b =>
                {
                    // Self-reference; Children is the inverse collection, matching the Menu tree.
                    b.HasOne("Dralaza.Pos.Entities.ProductCategory", "Parent")
                        .WithMany("Children")
                        .HasForeignKey("ParentId");

                    b.Navigation("Parent");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.ProductCategoryDisplay", b =>
                {
                    b.HasOne("Dralaza.Pos.Entities.Display", "Display")
                        .WithMany()
                        .HasForeignKey("DisplayId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // A null navigation name means ProductCategoryDisplay has no property pointing
                    // back at its category; only the category's ProductCategoryDisplays collection
                    // reaches these rows.
                    b.HasOne("Dralaza.Pos.Entities.ProductCategory", null)
                        .WithMany("ProductCategoryDisplays")
                        .HasForeignKey("ProductCategoryId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Display");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.ProductCategoryPrinter", b =>
                {
                    b.HasOne("Dralaza.Pos.Entities.Printer", "Printer")
                        .WithMany()
                        .HasForeignKey("PrinterId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Same shape as the display link: reachable only through the category's
                    // ProductCategoryPrinters collection, with cascade on delete.
                    b.HasOne("Dralaza.Pos.Entities.ProductCategory", null)
                        .WithMany("ProductCategoryPrinters")
                        .HasForeignKey("ProductCategoryId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Printer");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.ProductHappyHour", b =>
                {
                    // Neither link has a navigation on the happy-hour side, and neither is
                    // required, so a row may belong to a product, a category, both or neither.
                    b.HasOne("Dralaza.Pos.Entities.ProductCategory", null)
                        .WithMany("ProductHappyHour")
                        .HasForeignKey("ProductCategoryId");

                    b.HasOne("Dralaza.Pos.Entities.Product", null)
                        .WithMany("ProductHappyHour")
                        .HasForeignKey("ProductId");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.ProductItem", b =>
                {
                    // Three optional links to Products on one row; none cascades.
                    b.HasOne("Dralaza.Pos.Entities.Product", "ParentProduct")
                        .WithMany()
                        .HasForeignKey("ParentProductId");

                    b.HasOne("Dralaza.Pos.Entities.Product", "PreselectedProduct")
                        .WithMany()
                        .HasForeignKey("PreselectedProductId");

                    b.HasOne("Dralaza.Pos.Entities.Product", "Product")
                        .WithMany()
                        .HasForeignKey("ProductId");

                    b.Navigation("ParentProduct");

                    b.Navigation("PreselectedProduct");

                    b.Navigation("Product");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.ProductUnit", b =>
                {
                    // Self-reference with no inverse collection.
                    b.HasOne("Dralaza.Pos.Entities.ProductUnit", "ParentUnit")
                        .WithMany()
                        .HasForeignKey("ParentUnitId");

                    b.Navigation("ParentUnit");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.ProductsVouchers", b =>
                {
                    b.HasOne("Dralaza.Pos.Entities.ProductCategory", null)
                        .WithMany("CategoryVouchers")
                        .HasForeignKey("ProductCategoryId");

                    b.HasOne("Dralaza.Pos.Entities.Product", null)
                        .WithMany("ProductsVouchers")
                        .HasForeignKey("ProductId");

                    // Voucher is required and cascades, while the product and category links above
                    // are optional and reached only through their collections.
                    b.HasOne("Dralaza.Pos.Entities.Voucher", "Voucher")
                        .WithMany()
                        .HasForeignKey("VoucherId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Voucher");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.Reservation", b =>
                {
                    // Deleting a ReservationClient deletes its reservations.
                    b.HasOne("Dralaza.Pos.Entities.ReservationClient", "ReservationClient")
                        .WithMany()
                        .HasForeignKey("ReservationClientId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("ReservationClient");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.ReservationTable", b =>
                {
                    // Deleting a Reservation or a Table deletes the ReservationTable rows that
                    // join them.
                    b.HasOne("Dralaza.Pos.Entities.Reservation", "Reservation")
                        .WithMany()
                        .HasForeignKey("ReservationId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("Dralaza.Pos.Entities.Table", "Table")
                        .WithMany()
                        .HasForeignKey("TableId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Reservation");

                    b.Navigation("Table");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.RoleClaim", b =>
                {
                    // No navigation on either side; the claim is reached by its RoleId alone, and
                    // deleting the role deletes its claims.
                    b.HasOne("Dralaza.Pos.Entities.Role", null)
                        .WithMany()
                        .HasForeignKey("RoleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.Stock", b =>
                {
                    // Stocks is the collection on Document; deleting a Document or a Product
                    // deletes these rows.
                    b.HasOne("Dralaza.Pos.Entities.Document", "Document")
                        .WithMany("Stocks")
                        .HasForeignKey("DocumentId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("Dralaza.Pos.Entities.Product", "Product")
                        .WithMany()
                        .HasForeignKey("ProductId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Document");

                    b.Navigation("Product");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.StockChangeItem", b =>
                {
                    // Unlike Stock, this Document link has no inverse collection.
                    b.HasOne("Dralaza.Pos.Entities.Document", "Document")
                        .WithMany()
                        .HasForeignKey("DocumentId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("Dralaza.Pos.Entities.Product", "Product")
                        .WithMany()
                        .HasForeignKey("ProductId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Document");

                    b.Navigation("Product");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.Table", b =>
                {
                    // Both links are optional, so a table can exist with no employee or plan.
                    b.HasOne("Dralaza.Pos.Entities.Employee", "Employee")
                        .WithMany()
                        .HasForeignKey("EmployeeId");

                    b.HasOne("Dralaza.Pos.Entities.TablePlan", "TablePlan")
                        .WithMany()
                        .HasForeignKey("TablePlanId");

                    b.Navigation("Employee");

                    b.Navigation("TablePlan");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.TableTransfer", b =>
                {
                    // Two required links to Employees and two to Tables; deleting any of those
                    // four rows, or the SalesOrder, deletes the transfer.
                    b.HasOne("Dralaza.Pos.Entities.Employee", "FromEmployee")
                        .WithMany()
                        .HasForeignKey("FromEmployeeId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("Dralaza.Pos.Entities.Table", "FromTable")
                        .WithMany()
                        .HasForeignKey("FromTableId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("Dralaza.Pos.Entities.SalesOrder", "SalesOrder")
                        .WithMany()
                        .HasForeignKey("SalesOrderId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("Dralaza.Pos.Entities.Employee", "ToEmployee")
                        .WithMany()
                        .HasForeignKey("ToEmployeeId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("Dralaza.Pos.Entities.Table", "ToTable")
                        .WithMany()
                        .HasForeignKey("ToTableId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FromEmployee");

                    b.Navigation("FromTable");

                    b.Navigation("SalesOrder");

                    b.Navigation("ToEmployee");

                    b.Navigation("ToTable");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.TableTransfersLog", b =>
                {
                    // Mirrors TableTransfer exactly, so the log rows are deleted by the same
                    // cascades and are not kept after their employees, tables or order are
                    // removed.
                    b.HasOne("Dralaza.Pos.Entities.Employee", "FromEmployee")
                        .WithMany()
                        .HasForeignKey("FromEmployeeId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("Dralaza.Pos.Entities.Table", "FromTable")
                        .WithMany()
                        .HasForeignKey("FromTableId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("Dralaza.Pos.Entities.SalesOrder", "SalesOrder")
                        .WithMany()
                        .HasForeignKey("SalesOrderId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("Dralaza.Pos.Entities.Employee", "ToEmployee")
                        .WithMany()
                        .HasForeignKey("ToEmployeeId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("Dralaza.Pos.Entities.Table", "ToTable")
                        .WithMany()
                        .HasForeignKey("ToTableId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("FromEmployee");

                    b.Navigation("FromTable");

                    b.Navigation("SalesOrder");

                    b.Navigation("ToEmployee");

                    b.Navigation("ToTable");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.UserClaim", b =>
                {
                    // The Identity child tables below, claims, logins, roles and tokens, all
                    // cascade from User, so deleting a user removes them with it.
                    b.HasOne("Dralaza.Pos.Entities.User", null)
                        .WithMany()
                        .HasForeignKey("UserId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.UserLogin", b =>
                {
                    b.HasOne("Dralaza.Pos.Entities.User", null)
                        .WithMany()
                        .HasForeignKey("UserId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.UserRole", b =>
                {
                    // UserRole cascades from both Role and User; deleting a role unassigns it from
                    // every user.
                    b.HasOne("Dralaza.Pos.Entities.Role", null)
                        .WithMany()
                        .HasForeignKey("RoleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.HasOne("Dralaza.Pos.Entities.User", null)
                        .WithMany()
                        .HasForeignKey("UserId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.UserToken", b =>
                {
                    b.HasOne("Dralaza.Pos.Entities.User", null)
                        .WithMany()
                        .HasForeignKey("UserId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.WaiterExpense", b =>
                {
                    // The navigation is named EmployeeClockin while its target type is
                    // EmployeeClockTime.
                    b.HasOne("Dralaza.Pos.Entities.EmployeeClockTime", "EmployeeClockin")
                        .WithMany()
                        .HasForeignKey("EmployeeClockinId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("EmployeeClockin");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.Payment", b =>
                {
                    // The Document link points into the same Documents table the Payment row lives
                    // in; it is optional and does not cascade.
                    b.HasOne("Dralaza.Pos.Entities.Document", "Document")
                        .WithMany()
                        .HasForeignKey("DocumentId");

                    b.HasOne("Dralaza.Pos.Entities.Employee", "Employee")
                        .WithMany()
                        .HasForeignKey("EmployeeId");

                    b.HasOne("Dralaza.Pos.Entities.Table", "Table")
                        .WithMany()
                        .HasForeignKey("TableId");

                    b.Navigation("Document");

                    b.Navigation("Employee");

                    b.Navigation("Table");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.SalesOrder", b =>
                {
                    // Two separate Employee links, DeliveryEmployee and Employee, stored in
                    // DeliveryEmployeeId and SalesOrder_EmployeeId.
                    b.HasOne("Dralaza.Pos.Entities.DeliveryClient", "DeliveryClient")
                        .WithMany()
                        .HasForeignKey("DeliveryClientId");

                    b.HasOne("Dralaza.Pos.Entities.Employee", "DeliveryEmployee")
                        .WithMany()
                        .HasForeignKey("DeliveryEmployeeId");

                    b.HasOne("Dralaza.Pos.Entities.Employee", "Employee")
                        .WithMany()
                        .HasForeignKey("EmployeeId");

                    b.HasOne("Dralaza.Pos.Entities.Table", "Table")
                        .WithMany()
                        .HasForeignKey("TableId");

                    b.Navigation("DeliveryClient");

                    b.Navigation("DeliveryEmployee");

                    b.Navigation("Employee");

                    b.Navigation("Table");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.StockChange", b =>
                {
                    // Optional Employee stored in StockChange_EmployeeId.
                    b.HasOne("Dralaza.Pos.Entities.Employee", "Employee")
                        .WithMany()
                        .HasForeignKey("EmployeeId");

                    b.Navigation("Employee");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.VendorPurchase", b =>
                {
                    // Optional Employee stored in VendorPurchase_EmployeeId, and an optional
                    // Vendor.
                    b.HasOne("Dralaza.Pos.Entities.Employee", "Employee")
                        .WithMany()
                        .HasForeignKey("EmployeeId");

                    b.HasOne("Dralaza.Pos.Entities.Vendor", "Vendor")
                        .WithMany()
                        .HasForeignKey("VendorId");

                    b.Navigation("Employee");

                    b.Navigation("Vendor");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.SalesOrderItem", b =>
                {
                    // ComboParent is an optional self-reference within DocumentItems, so deleting
                    // a parent item is blocked by the database while untracked child items point
                    // at it.
                    b.HasOne("Dralaza.Pos.Entities.SalesOrderItem", "ComboParent")
                        .WithMany()
                        .HasForeignKey("ComboParentId");

                    // SalesOrderItems is the collection on SalesOrder, separate from the inherited
                    // Items collection that runs through DocumentId.
                    b.HasOne("Dralaza.Pos.Entities.SalesOrder", "SalesOrder")
                        .WithMany("SalesOrderItems")
                        .HasForeignKey("SalesOrderId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("ComboParent");

                    b.Navigation("SalesOrder");
                });

            // Third pass: the collection navigations on the principal side, each matching a
            // WithMany name given above.
            modelBuilder.Entity("Dralaza.Pos.Entities.AuditEvent", b =>
                {
                    b.Navigation("Audits");
                });

            // Both collections are filled from the cascading DocumentId links of DocumentItems and
            // Stocks.
            modelBuilder.Entity("Dralaza.Pos.Entities.Document", b =>
                {
                    b.Navigation("Items");

                    b.Navigation("Stocks");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.Menu", b =>
                {
                    b.Navigation("Children");

                    b.Navigation("MenuItems");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.Product", b =>
                {
                    b.Navigation("ProductHappyHour");

                    b.Navigation("ProductsVouchers");
                });

            // Five collections; three of them have no navigation back on the dependent side.
            modelBuilder.Entity("Dralaza.Pos.Entities.ProductCategory", b =>
                {
                    b.Navigation("CategoryVouchers");

                    b.Navigation("Children");

                    b.Navigation("ProductCategoryDisplays");

                    b.Navigation("ProductCategoryPrinters");

                    b.Navigation("ProductHappyHour");
                });

            modelBuilder.Entity("Dralaza.Pos.Entities.SalesOrder", b =>
                {
                    b.Navigation("SalesOrderItems");
                });
#pragma warning restore 612, 618
        }
    }
}
