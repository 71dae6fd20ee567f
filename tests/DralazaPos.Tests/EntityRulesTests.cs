/*
 * Checks entity validation directly, without the running program: failures are collected per
 * field, and a valid entity returns itself.
 */
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Xunit;

namespace DralazaPos.Tests
{
    public class EntityRulesTests
    {
        [Fact]
        public void Validation_names_each_failing_field()
        {
            var bank = new Bank { Name = new string('x', 256) };

            var error = Assert.Throws<DralazaPosValidationException>(() => bank.IsValid());

            // No Id and a 256-character Name give errors keyed Id, then Name.
            Assert.Equal(new[] { "Id", "Name" }, error.Errors.Keys);
        }

        [Fact]
        public void Validation_passes_a_complete_entity()
        {
            var vat = new Vat { Id = Guid.NewGuid(), Level = 0 };

            Assert.Same(vat, vat.IsValid());
        }
    }
}
