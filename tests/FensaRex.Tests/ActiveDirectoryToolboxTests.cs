/*
 * Checks that AdPerson.GetValueById matches keys case-sensitively and gives an empty string for a
 * missing key. Also checks that AdHelper.IsValdafenDomain is false on a test machine outside that
 * domain.
 */
using ActiveDirectoryToolbox;
using Xunit;

namespace FensaRex.Tests
{
    public class ActiveDirectoryToolboxTests
    {
        [Fact]
        public void AdPersonGetValueByIdGivesTheValueOrEmpty()
        {
            var person = new ADInfo.AdPerson { Id = "jdo" };
            person.Values.Add("mail", "jdo@example.org");

            Assert.Equal("jdo@example.org", person.GetValueById("mail"));
            Assert.Equal(string.Empty, person.GetValueById("Mail"));
            Assert.Equal(string.Empty, person.GetValueById("telephoneNumber"));
        }

        [Fact]
        public void IsValdafenDomainIsFalseOutsideTheDomain()
        {
            Assert.False(AdHelper.IsValdafenDomain());
        }
    }
}
