/*
 * Exercises the PritaRen helper library directly, with no service running. The IoC tests cover
 * named shared containers, first-registration-wins, unregistering, type-checked registration and
 * typed configuration lookup. The serializer and security tests round-trip CDATA XML and encrypted
 * text. The remaining facts pin down small helpers: enum string attributes, spreadsheet column
 * letters, exception flattening, file-name cleaning, connection-string names, AD person values,
 * and member expressions.
 */
using System;
using System.IO;
using PritaRen;
using Xunit;

namespace FensaRex.Tests
{
    public class PritaRenTests
    {
        /// <summary>
        /// PritaRenService implements this contract and PritaRenOther does not, which gives the
        /// validating registration one creator to accept and one to refuse.
        /// </summary>
        public interface IPritaRenService
        {
        }

        private class PritaRenService : IPritaRenService
        {
        }

        private class PritaRenOther
        {
        }

        [Fact]
        public void IocFirstRegistrationWinsAndUnRegisterForgetsIt()
        {
            // GetIoC keeps one container per name, so the same name returns the same instance and
            // another name returns a separate one.
            var ioc = IocHandler.Instance.GetIoC("PritaRenTests.Rules");
            Assert.Same(ioc, IocHandler.Instance.GetIoC("PritaRenTests.Rules"));
            Assert.NotSame(ioc, IocHandler.Instance.GetIoC("PritaRenTests.Other"));

            var first = new PritaRenService();
            ioc.Register<IPritaRenService>(c => first);
            // This second registration for the same interface is ignored; Create still returns the
            // object from the first creator.
            ioc.Register<IPritaRenService>(c => new PritaRenService());
            Assert.Same(first, ioc.Create<IPritaRenService>());

            // After UnRegister, Create throws a plain Exception whose message names the type, and
            // the shared named container is left empty again.
            ioc.UnRegister<IPritaRenService>();
            var error = Assert.Throws<Exception>(() => ioc.Create<IPritaRenService>());
            Assert.Equal("IoC does not contain type 'IPritaRenService'", error.Message);
        }

        [Fact]
        public void IocValidateTypeRefusesACreatorWithoutTheInterface()
        {
            var ioc = new IoC();

            // With the second argument true, Register checks the creator's object against the
            // interface; the refused creator is not stored, so Create still throws.
            Assert.Throws<Exception>(() => ioc.Register<IPritaRenService>(c => new PritaRenOther(), true));
            Assert.Throws<Exception>(() => ioc.Create<IPritaRenService>());

            ioc.Register<IPritaRenService>(c => new PritaRenService(), true);
            Assert.IsType<PritaRenService>(ioc.Create<IPritaRenService>());
        }

        [Fact]
        public void IocConfigurationIsReadByNameAndType()
        {
            var ioc = new IoC();
            // GetConfiguration casts the stored object to T, so a boxed int read as string throws
            // InvalidCastException, and an absent name throws KeyNotFoundException.
            ioc.Configuration["port"] = 21;

            Assert.Equal(21, ioc.GetConfiguration<int>("port"));
            Assert.Throws<InvalidCastException>(() => ioc.GetConfiguration<string>("port"));
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => ioc.GetConfiguration<int>("host"));
        }

        /// <summary>
        /// The CData properties accept plain strings through implicit conversion, as the
        /// initializer below shows.
        /// </summary>
        public class PritaRenSetting
        {
            public CData Connection { get; set; }

            public CData[] Databases { get; set; }
        }

        [Fact]
        public void SerializerHelperRoundTripsCDataAsCData()
        {
            var file = Path.GetTempFileName();
            try
            {
                var setting = new PritaRenSetting
                {
                    Connection = "Data Source=a;Password=<&>",
                    Databases = new CData[] { "one", "two" }
                };
                SerializerHelper.SaveXml(setting, file);

                // The value holds <, & and >, and the check proves they are written raw inside a
                // CDATA section rather than escaped as entities.
                Assert.Contains("<Connection><![CDATA[Data Source=a;Password=<&>]]></Connection>", File.ReadAllText(file));
                var loaded = SerializerHelper.LoadXml<PritaRenSetting>(file);
                Assert.Equal("Data Source=a;Password=<&>", loaded.Connection.Value);
                Assert.Equal(new[] { "one", "two" }, Array.ConvertAll(loaded.Databases, d => d.Value));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SecurityRoundTripsAndDependsOnItsKey()
        {
            // Identical constructor arguments give identical ciphertext, and changing only the
            // first argument changes it; the non-ASCII text checks that characters survive the
            // round trip.
            var security = new Security("pass", "saltsalt", "SHA256", 100, "1234567890123456", 256);
            var encrypted = security.Encrypt("Server=.;Password=æøå");

            Assert.NotEqual("Server=.;Password=æøå", encrypted);
            Assert.Equal("Server=.;Password=æøå", security.Decrypt(encrypted));
            Assert.Equal(encrypted, new Security("pass", "saltsalt", "SHA256", 100, "1234567890123456", 256).Encrypt("Server=.;Password=æøå"));
            Assert.NotEqual(encrypted, new Security("other", "saltsalt", "SHA256", 100, "1234567890123456", 256).Encrypt("Server=.;Password=æøå"));
        }

        public enum PritaRenKind
        {
            /// <summary>
            /// Client carries the attribute and Plain has none, covering both outcomes of
            /// GetStringValue.
            /// </summary>
            [StringValue("Klientprogram")]
            Client,
            Plain
        }

        [Fact]
        public void GetStringValueGivesTheAttributeTextOrNull()
        {
            Assert.Equal("Klientprogram", PritaRenKind.Client.GetStringValue());
            Assert.Null(PritaRenKind.Plain.GetStringValue());
        }

        [Theory]
        [InlineData(26, "Z")]
        [InlineData(28, "AB")]
        [InlineData(52, "AZ")]
        public void ExcelColumnConvertsBothWays(int number, string letters)
        {
            // Letters are base-26 digits A=1 to Z=26 with no zero: 28 is 1×26+2, giving "AB", and
            // 52 is 1×26+26, giving "AZ". The reverse conversion must accept lowercase.
            Assert.Equal(letters, NumericExcelCharHelper.GetExcelCharFromNumber(number));
            Assert.Equal(number, NumericExcelCharHelper.GetNumberFromExcelChar(letters.ToLower()));
        }

        [Fact]
        public void FlattenExceptionGivesEveryInnerMessage()
        {
            var exception = new InvalidOperationException("outer", new Exception("middle", new Exception("inner")));

            // Messages are joined outermost first, one per line, down the InnerException chain,
            // with no trailing newline.
            Assert.Equal("outer" + Environment.NewLine + "middle" + Environment.NewLine + "inner", exception.FlattenException());
        }

        [Fact]
        public void FixFileNameReplacesWhatAFileNameCannotHold()
        {
            // The sortable "s" format puts colons between the time parts, and FixFileName swaps
            // each of them for the given character, as it does with the slash, backslash and pipe
            // below.
            var name = PathHelper.FixFileName(string.Format("{0:s}{1}", new DateTime(2024, 5, 6, 7, 8, 9), "FensaRexSettings.xml"), '_');

            Assert.Equal("2024-05-06T07_08_09FensaRexSettings.xml", name);
            Assert.Equal("a_b_c_d", PathHelper.FixFileName("a/b\\c|d", '_'));
        }
    

        [Fact]
        public void GetDbNameJoinsServerAndDatabaseOrGivesNull()
        {
            // The result is the Data Source value and the Initial Catalog value joined by an
            // underscore; text that is not a connection string gives null.
            Assert.Equal("sql01_Sales", DbUtilityHelper.GetDbName("Data Source=sql01;Initial Catalog=Sales;Integrated Security=True"));
            Assert.Null(DbUtilityHelper.GetDbName("not a connection string"));
        }

        [Fact]
        public void AdPersonGivesTheValueOfAnExactKeyAndThisMachineIsOutsideTheDomain()
        {
            var person = new ADInfo.AdPerson();
            person.Values.Add("mail", "jdo@example.org");

            Assert.Equal("jdo@example.org", person.GetValueById("mail"));
            // Keys match with exact case, so "Mail" misses and yields string.Empty rather than
            // null or an exception.
            Assert.Equal(string.Empty, person.GetValueById("Mail"));
            // This assertion holds only when the test machine is outside that domain.
            Assert.False(AdHelper.IsValdafenDomain());
        }

        public class PritaRenForm
        {
            public int Number { get; set; }

            public string Text { get; set; }
        }

        [Fact]
        public void MemberInfoComesFromValueAndReferenceMemberExpressions()
        {
            // Returning the int property as object wraps the member access in a Convert node,
            // while the string property is a bare member access, so both shapes must resolve to
            // the member.
            System.Linq.Expressions.Expression<Func<PritaRenForm, object>> number = f => f.Number;
            System.Linq.Expressions.Expression<Func<PritaRenForm, object>> text = f => f.Text;

            Assert.Equal("Number", number.GetMemberInfoFromExpression().Name);
            Assert.Equal("Text", text.GetMemberInfoFromExpression().Name);
            // The lambda built from the PropertyInfo reads the property and returns it as object;
            // compiled and run, it yields the boxed 5.
            Assert.Equal(5, ExpressionHelper.GetExpression<PritaRenForm, object>(typeof(PritaRenForm).GetProperty("Number")).Compile()(new PritaRenForm { Number = 5 }));
        }

        [Fact]
        public void ExpressionFromMemberNameReadsIntAndStringProperties()
        {
            var form = new PritaRenForm { Number = 5, Text = "five" };

            // The property is found by name, and the compiled lambda returns both value-type and
            // reference-type values as object.
            Assert.Equal(5, ExpressionHelper.GetExpressionFromMemberName<PritaRenForm>("Number").Compile()(form));
            Assert.Equal("five", ExpressionHelper.GetExpressionFromMemberName<PritaRenForm>("Text").Compile()(form));
        }
    }
}
