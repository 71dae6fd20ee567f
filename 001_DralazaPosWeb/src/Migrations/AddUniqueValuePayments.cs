#pragma warning disable CS8981

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20251010123139_AddUniqueValuePayments")]
    public partial class AddUniqueValuePayments : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Tạo unique partial index cho Payment có DocumentId để đảm bảo không trùng khi gọi API
            // Chỉ áp dụng cho Payment (Discriminator='Payment') và DocumentId IS NOT NULL.
            try
            {
                // Existing duplicate Payment rows sharing a DocumentId make this CREATE fail, so
                // they must be removed first. Rows with a null DocumentId or another Discriminator
                // stay outside the index and may repeat freely.
                migrationBuilder.Sql(@"
                CREATE UNIQUE INDEX IF NOT EXISTS document_payment_unique
                ON public.""Documents"" (""DocumentId"")
                WHERE ""Discriminator"" = 'Payment' AND ""DocumentId"" IS NOT NULL;");
            }
            catch
            {
                // no-op if already exists
            }
        }

        /// <summary>
        /// IF EXISTS lets rollback succeed even when the index was never created.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Xóa unique partial index nếu cần rollback
            migrationBuilder.Sql("DROP INDEX IF EXISTS document_payment_unique;");
        }
    }
}
