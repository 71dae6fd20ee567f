/*
 * Checks that GeneralHelper.GenerateUniqueId returns a seven-digit string that repeats for
 * identical inputs and changes when only the second argument changes.
 */
using Dralaza.Pos.Services.Helpers;
using Xunit;

namespace DralazaPos.Tests
{
    public class ServiceRulesTests
    {
        [Fact]
        public void Order_item_codes_are_seven_digits_and_stable_per_item()
        {
            var date = new DateTime(2026, 3, 1, 12, 0, 0, DateTimeKind.Utc);

            var first = GeneralHelper.GenerateUniqueId(42, 0, date);

            Assert.Matches("^[0-9]{7}$", first);
            Assert.Equal(first, GeneralHelper.GenerateUniqueId(42, 0, date));
            Assert.NotEqual(first, GeneralHelper.GenerateUniqueId(42, 1, date));
        }
    }
}
