/*
 * Tests the toolbox's archive writer and reader, its guide status editor, its database connection
 * helpers and value converters, and its small extension helpers. KonvBririZaArchive.Build
 * assembles a two-folder BrData. One is a component folder whose DataList holds items of many type
 * bytes, and the other is a string-list folder. The archive tests turn it into bytes with ToBytes,
 * sometimes compress them, and read them back through ForrstatData.LoadFromStream to compare value
 * by value. The registry tests create and delete their own uniquely named keys under the current
 * user. The culture-sensitive tests switch the thread to da-DK and restore the old culture in a
 * finally block.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using KonvBririZaToolbox.BrReader;
using KonvBririZaToolbox.Db;
using KonvBririZaToolbox.Extensions;
using KonvBririZaToolbox.Finans;
using KonvBririZaToolbox.ForretningsgangStatus;
using KonvBririZaToolbox.Generel;
using Microsoft.Win32;
using Xunit;

namespace FensaRex.Tests
{
    /// <summary>
    /// Builds archives the way the toolbox writes them: a component folder with a value of every
    /// type byte and a string-list folder.
    /// </summary>
    internal static class KonvBririZaArchive
    {
        /// <summary>
        /// Fixed values so the read-back dates can be compared exactly. ExtDato is written with the
        /// OaDate type byte and Dato with the DateTime type byte.
        /// </summary>
        public static readonly DateTime Dato = new DateTime(2025, 1, 31);
        public static readonly DateTime ExtDato = new DateTime(2024, 2, 29);

        /// <summary>
        /// Each folder's ObjektStream is set from CreateStreamData only after its list or Data has
        /// been filled. That way the stream carries those contents.
        /// </summary>
        public static BrData Build()
        {
            var list = new DataList { ClassName = "TLejerL", Name = "LejerL" };
            // The local helper casts the Brconsts value to the byte stored in PropType, so each
            // call adds one record of that type.
            void Add(string name, Brconsts type, object value) => list.Add(new DataItem { PropName = name, PropType = (byte)type, PropValue = value });
            Add("Nul", Brconsts.BrTypeNull, null);
            Add("Lille", Brconsts.BrTypeByte, 7);
            // -1 under the byte type. The read-back test expects -1 again through Convert.ToInt32.
            Add("Fuld", Brconsts.BrTypeByte, -1);
            Add("Kort", Brconsts.BrTypeInteger16, -300);
            Add("Tal", Brconsts.BrTypeInteger, 123456);
            Add("Ext", Brconsts.BrTypeOaDate, ExtDato);
            Add("Navn", Brconsts.BrTypeString8, "Hansen");
            // Empty values for both string types check that a zero-length value does not swallow
            // the records after it.
            Add("Tom", Brconsts.BrTypeString8, "");
            Add("Ident", Brconsts.BrTypeString8A, "aftSkalFlytte");
            Add("Falsk", Brconsts.BrTypeBooleanFalse, false);
            Add("Sand", Brconsts.BrTypeBooleanTrue, true);
            // A 300-character value for the 32-bit string type.
            Add("Lang", Brconsts.BrTypeString32, new string('x', 300));
            Add("LangTom", Brconsts.BrTypeString32, "");
            Add("Dato", Brconsts.BrTypeDateTime, Dato);
            // Non-ASCII letters in the encoded-string and XML types check the text encoding on
            // both the write path and the read path.
            Add("Adr", Brconsts.BrTypeString8Encoding, "Søndergade 1");
            Add("Xml", Brconsts.BrTypeXml, "<a>æ</a>");
            // Kept last so that a misread length in any earlier variable-size record shifts it and
            // makes its assertion fail.
            Add("Slut", Brconsts.BrTypeInteger, 1);

            var komponent = new TuObjektMappe { Id = "LejerL", Caption = "Lejer", ObjektType = ObjektTyper.OtKomponent, ForrStatDataList = list };
            komponent.ObjektStream = komponent.CreateStreamData();

            // Data holds CRLF-separated Name=Value lines. Read back, the folder is expected to
            // expose them as a TStringList DataList in the same order.
            var strenge = new TuObjektMappe { Id = "Status", Caption = "Status", ObjektType = ObjektTyper.OtStrenge, ObjektStream = new MemoryStream(), Data = "StatusSLVersion=3\r\nBeloeb=12\r\nAktiv=J\r\n" };
            strenge.ObjektStream = strenge.CreateStreamData();

            return new BrData { komponent, strenge };
        }

        /// <summary>
        /// Wraps the bytes in a MemoryStream and loads them. Bad or cut-short input surfaces here
        /// as an exception.
        /// </summary>
        public static ForrstatData Read(byte[] bytes)
        {
            var data = new ForrstatData();
            data.LoadFromStream(new MemoryStream(bytes));
            return data;
        }
    }

    public class KonvBririZaArchiveTests
    {
        /// <summary>
        /// Runs once on plain bytes and once after ClMax compression. Read is the same call in both
        /// cases, so the reader must detect compression on its own.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ArchiveWrittenIsReadBackWithEveryTypeByte(bool compressed)
        {
            var bytes = KonvBririZaArchive.Build().ToBytes();
            if (compressed)
            {
                var stream = new MemoryStream(bytes);
                ValdafenDelphiSysStream.CompressStream(stream, TuCompressionLevel.ClMax);
                // Confirms that the compressed case really produces a compressed stream before it
                // is read.
                Assert.True(ValdafenDelphiSysStream.StreamIsCompressed(stream));
                bytes = stream.ToArray();
            }

            var data = KonvBririZaArchive.Read(bytes);

            Assert.Equal(new[] { "LejerL", "Status" }, data.Select(m => m.Id));
            Assert.Equal("Lejer", data[0].Caption);
            Assert.Equal(ObjektTyper.OtStrenge, data[1].ObjektType);
            var list = data[0].ForrStatDataList;
            Assert.Equal("TLejerL", list.ClassName);
            Assert.Equal("LejerL", list.Name);
            // Looks a value up with Single, so a missing or duplicated property name fails the
            // test.
            object V(string name) => list.Single(i => i.PropName == name).PropValue;
            Assert.Null(V("Nul"));
            // Byte and Int16 values go through Convert.ToInt32 because the test does not pin their
            // read-back type. The Integer value "Tal" is compared as an int directly.
            Assert.Equal(7, Convert.ToInt32(V("Lille")));
            Assert.Equal(-1, Convert.ToInt32(V("Fuld")));
            Assert.Equal(-300, Convert.ToInt32(V("Kort")));
            Assert.Equal(123456, V("Tal"));
            Assert.Equal(KonvBririZaArchive.ExtDato, V("Ext"));
            Assert.Equal("Hansen", V("Navn"));
            Assert.Equal("", V("Tom"));
            Assert.Equal("aftSkalFlytte", V("Ident"));
            Assert.Equal(false, V("Falsk"));
            Assert.Equal(true, V("Sand"));
            Assert.Equal(new string('x', 300), V("Lang"));
            Assert.Equal("", V("LangTom"));
            Assert.Equal(KonvBririZaArchive.Dato, V("Dato"));
            Assert.Equal("Søndergade 1", V("Adr"));
            Assert.Equal("<a>æ</a>", V("Xml"));
            Assert.Equal(1, V("Slut"));

            Assert.Equal("TStringList", data[1].ForrStatDataList.ClassName);
            Assert.Equal(new[] { "StatusSLVersion", "Beloeb", "Aktiv" }, data[1].ForrStatDataList.Select(i => i.PropName));
            // The DataList indexer returns the string-list value as text.
            Assert.Equal("12", data[1].DataList["Beloeb"]);
        }

        [Fact]
        public void GetValueSearchesTheFoldersAndMapsJaNej()
        {
            var data = KonvBririZaArchive.Read(KonvBririZaArchive.Build().ToBytes());

            // The name is matched without regard to case, and the stored "J" comes back as "true".
            // A missing name yields the supplied default.
            Assert.Equal("12", data.GetValue("BELOEB", "0"));
            Assert.Equal("true", data.GetValue("Aktiv", "N"));
            Assert.Equal("0", data.GetValue("Mangler", "0"));
            // A BrData with no folders returns an empty string, not the supplied default.
            Assert.Equal("", new BrData().GetValue("Beloeb", "0"));
        }

        [Fact]
        public void ChangeValueReplacesTheValueInTheFirstFolderOnly()
        {
            var mappe = new TuObjektMappe { Data = "A=12\r\nB=3\r\n" };
            var data = new BrData { mappe, new TuObjektMappe { Data = "A=5\r\n" } };

            // Only the first folder holding "A" is changed; the second folder's "A=5" stays as it
            // was.
            data.ChangeValue("A", "7");

            Assert.Equal("A=7\r\nB=3\r\n", mappe.Data);
            Assert.Equal("A=5\r\n", data[1].Data);
            // ChangeValue on a single folder throws when the name is absent.
            Assert.Throws<Exception>(() => mappe.ChangeValue("C", "1"));
        }

        [Fact]
        public void ReadingRefusesAStreamThatIsNoArchiveOrTooShort()
        {
            // Five arbitrary bytes are rejected with the not-an-archive message constant.
            var notArchive = Assert.Throws<Exception>(() => KonvBririZaArchive.Read(new byte[] { 1, 2, 3, 4, 5 }));
            Assert.Equal(ValdafenDelphiSysArkiv.Constants.SIkkeEnArkivStream, notArchive.Message);

            var bytes = KonvBririZaArchive.Build().ToBytes();
            // Dropping the last three bytes of a valid archive makes the reader fail with a
            // message starting "Skulle læse".
            var cut = Assert.Throws<Exception>(() => KonvBririZaArchive.Read(bytes.Take(bytes.Length - 3).ToArray()));
            Assert.StartsWith("Skulle læse", cut.Message);
        }

        [Fact]
        public void AnEmptyXmlValueKeepsTheFollowingRecordsInPlace()
        {
            var list = new DataList { ClassName = "TLejerL", Name = "LejerL" };
            // An empty XML value between other records. Reading back must still give "", null and
            // 5 in order.
            list.Add(new DataItem { PropName = "Xml", PropType = (byte)Brconsts.BrTypeXml, PropValue = "" });
            list.Add(new DataItem { PropName = "Z", PropType = (byte)Brconsts.BrTypeNull, PropValue = null });
            list.Add(new DataItem { PropName = "Slut", PropType = (byte)Brconsts.BrTypeInteger, PropValue = 5 });

            // Written by one folder and parsed by a fresh one, so the result depends only on the
            // bytes.
            var read = new TuObjektMappe().ReadForrStream(new TuObjektMappe { ForrStatDataList = list }.CreateStreamData());

            Assert.Equal(new object[] { "", null, 5 }, read.Select(i => i.PropValue));
        }

        [Fact]
        public void ChangeValueChangesTheWholeNameAtALineStart()
        {
            // Only a line that starts with exactly "A=" matches. "AB=" and the "xA=" inside
            // another line's value stay untouched.
            var mappe = new TuObjektMappe { Data = "AB=1\r\nC=xA=\r\nA=2\r\n" };

            mappe.ChangeValue("A", "7");

            Assert.Equal("AB=1\r\nC=xA=\r\nA=7\r\n", mappe.Data);
        }

        [Fact]
        public void StringListKeepsEqualsSignsInValuesAndLinesWithoutOne()
        {
            // The first '=' splits name from value, so "Url=a=b" gives value "a=b". A line with no
            // '=' becomes a name with an empty value.
            var data = "Url=a=b\r\nFri tekst\r\n";
            var mappe = new TuObjektMappe { Id = "Status", ObjektStream = new MemoryStream(System.Text.Encoding.ASCII.GetBytes(data)), Data = data };

            var list = mappe.ForrStatDataList;

            Assert.Equal(new[] { "Url", "Fri tekst" }, list.Select(i => i.PropName));
            Assert.Equal(new object[] { "a=b", "" }, list.Select(i => i.PropValue));
        }

        [Fact]
        public void DanishLettersInEightBitStringsAndStringListsAreWrittenBack()
        {
            var list = new DataList { ClassName = "TLejerL", Name = "LejerL" };
            // Danish letters in an 8-bit string and in a string-list value must survive a full
            // write and read.
            list.Add(new DataItem { PropName = "Navn", PropType = (byte)Brconsts.BrTypeString8, PropValue = "Søren Æblegård" });
            var strenge = new TuObjektMappe { Id = "Status", Caption = "Status", ObjektType = ObjektTyper.OtStrenge, ObjektStream = new MemoryStream(), Data = "By=Århus\r\n" };
            strenge.ObjektStream = strenge.CreateStreamData();
            var komponent = new TuObjektMappe { Id = "LejerL", Caption = "Lejer", ForrStatDataList = list };
            komponent.ObjektStream = komponent.CreateStreamData();

            var data = KonvBririZaArchive.Read(new BrData { komponent, strenge }.ToBytes());

            Assert.Equal("Søren Æblegård", data[0].ForrStatDataList.Single().PropValue);
            Assert.Equal("Århus", data.GetValue("By", ""));
        }

        [Fact]
        public void ReadLineWithoutCrLfEndsBeforeTheTerminator()
        {
            // The last line has no CRLF. StreamReadLine returns it when the stream ends.
            var stream = new MemoryStream(System.Text.Encoding.ASCII.GetBytes("abc\r\ndef"));

            Assert.Equal("abc", ValdafenDelphiSysStream.StreamReadLine(stream, true));
            Assert.Equal("def", ValdafenDelphiSysStream.StreamReadLine(stream, true));
        }
    }

    public class KonvBririZaForretningsgangStatusTests
    {
        [Fact]
        public void GuideValuesAreChangedAddedAndRemovedAndWrittenBack()
        {
            var status = new ForretningsgangStatus("nohost", "db", "user", "pw", false);
            status.LoadFromStream(new MemoryStream(KonvBririZaArchive.Build().ToBytes()));
            var nyDato = new DateTime(2025, 3, 1);

            // ChangeValue returns true when the component and property exist, and false for a
            // missing property.
            Assert.True(status.ChangeValue("LejerL", "Sand", "False"));
            // The extra argument sets the type byte, so the BooleanFalse record is rewritten as
            // BooleanTrue.
            Assert.True(status.ChangeValue("LejerL", "Falsk", "True", Brconsts.BrTypeBooleanTrue));
            // The date is passed as text in the current UI culture, and it reads back as the same
            // DateTime.
            Assert.True(status.ChangeValue("LejerL", "Dato", nyDato.ToString(CultureInfo.CurrentUICulture)));
            Assert.False(status.ChangeValue("LejerL", "Mangler", "1"));
            // A definition's "J" reaches the guide as "true" through BrData.GetValue.
            status.AddValue("LejerL", new DataItem { PropName = "Ny", PropType = (byte)Brconsts.BrTypeBooleanFalse, PropValue = "true" });
            status.RemoveValue("LejerL", "Navn");
            // SetToDefault gives an empty string for the String8A value and 0 for the Integer
            // value.
            status.GetProperty("LejerL", "Ident").SetToDefault();
            status.GetProperty("LejerL", "Tal").SetToDefault();
            // An unknown component yields null from GetProperty, while AddValue throws.
            Assert.Null(status.GetProperty("Ukendt", "Tal"));
            Assert.Throws<Exception>(() => status.AddValue("Ukendt", new DataItem { PropName = "X", PropValue = "1" }));

            // The edited component is written with CreateStreamData and parsed again, so the
            // assertions see what would be stored.
            var written = new TuObjektMappe { ObjektStream = status[0].CreateStreamData() }.ForrStatDataList;

            object V(string name) => written.Single(i => i.PropName == name).PropValue;
            Assert.Equal(false, V("Sand"));
            Assert.Equal(true, V("Falsk"));
            // Reads back as true although the item was added with the BooleanFalse type byte.
            Assert.Equal(true, V("Ny"));
            Assert.Equal(nyDato, V("Dato"));
            Assert.Equal(0, V("Tal"));
            Assert.Equal("", V("Ident"));
            Assert.DoesNotContain(written, i => i.PropName == "Navn");
            // The last record is unchanged, showing that removing and editing earlier records kept
            // the stream aligned.
            Assert.Equal(1, V("Slut"));
        }

        [Fact]
        public void FraflytningsGuideRejectsBadInputBeforeConnecting()
        {
            var guide = new FraflytningsGuideClass("nohost", "db", "user", "pw", false);

            // Folder id 0 gives a single Error message, and so does a start without a move-out
            // date. Neither result needs a connection.
            var update = guide.UpdateGuide(0, new Fraflytningsdata());
            var start = guide.StartGuide(new Fraflytningsdata { LejerId = 1, BrugerInit = "AB" });

            Assert.Equal(InfoMessageType.Error, update.Single().InfoType);
            Assert.Equal("forrStatId cannot be empty", update.Single().Detail);
            Assert.Equal(InfoMessageType.Error, start.Single().InfoType);
            Assert.Equal("Create Error fraflytningsdato skal udfyldes", start.Single().Message);
            // Letter number 9 and a null date both make UpdateLetter return false.
            Assert.False(guide.UpdateLetter(1, 9, DateTime.Today));
            Assert.False(guide.UpdateLetter(1, 0, null));
        }

        [Fact]
        public void IndflytningsGuideRejectsALetterOutOfRange()
        {
            var guide = new IndflytningsGuideClass("nohost", "db", "user", "pw", false);

            // For this guide the rejected letter number is 21.
            Assert.False(guide.UpdateLetter(1, 21, DateTime.Today));
            Assert.False(guide.UpdateLetter(1, 0, null));
        }

        [Fact]
        public void QueryThreadReportsAnErrorThroughOnDone()
        {
            // A connection string that cannot be parsed makes the work fail. DoWork runs it in the
            // background and reports through the events.
            var thread = new QueryThread { SqlConnectionString = "no connection string", SqlString = "select 1" };
            var done = new ManualResetEventSlim();
            var status = -1;
            string debug = null;
            thread.QtDebug += m => debug = m;
            thread.OnDone += s => { status = s; done.Set(); };

            thread.DoWork("T", new DataSet());

            // The wait has a timeout, so a hang fails the test instead of blocking it. Status 1 is
            // the error report.
            Assert.True(done.Wait(10000));
            Assert.Equal(1, status);
            Assert.False(string.IsNullOrEmpty(thread.Message));
            Assert.StartsWith("ThreadMethod Exception", debug);
        }
    }

    public class KonvBririZaDatabaseTests
    {
        /// <summary>
        /// Exposes DbAware's protected GetValue and builds a connection from the four-argument base
        /// constructor.
        /// </summary>
        private class Aware : DbAware
        {
            public Aware() : base("s", "d", "u", "p") { }
            public T Value<T>(object value, T defaultValue) => GetValue(value, defaultValue);
        }

        [Fact]
        public void ConnectionStringsArePlainAndDelphi()
        {
            var user = new BririZaDatabase("srv", "bririza", "sa", "hemlig", false);
            var integrated = new BririZaDatabase("srv", "bririza", null, null, true);

            // The Delphi form is the plain string with "Provider=SQLOLEDB.1;" in front. Integrated
            // security replaces the user and password with "Integrated Security=true".
            Assert.Equal("Persist Security Info=False;User ID=sa;Password=hemlig;Initial Catalog=bririza;Data Source=srv", user.Connectionstring);
            Assert.Equal("Provider=SQLOLEDB.1;Persist Security Info=False;User ID=sa;Password=hemlig;Initial Catalog=bririza;Data Source=srv", user.DelphiConnectionString);
            Assert.Equal("Persist Security Info=False;Integrated Security=true;Initial Catalog=bririza;Data Source=srv", integrated.Connectionstring);
            // Converting the plain string, by the static or the instance method, gives the same
            // Delphi string as the property.
            Assert.Equal(user.DelphiConnectionString, BririZaDatabase.ConvertDelphiconnectionString(user.Connectionstring));
            Assert.Equal(integrated.DelphiConnectionString, new BririZaDatabase(false).MakeDelphiconnectionString(integrated.Connectionstring));
            Assert.Equal("Persist Security Info=False;User ID=u;Password=p;Initial Catalog=d;Data Source=s", new Aware().ConnectionString);
        }

        [Fact]
        public void RegistryProfilesAreListedAndLoaded()
        {
            // A random profile name keeps runs apart. The finally block removes both keys, passing
            // false so a key that is already gone does not throw.
            var id = "KonvTest" + Guid.NewGuid().ToString("N");
            var path = @"Software\Valdafen System Design\";
            using (var key = Registry.CurrentUser.CreateSubKey(path + id))
            {
                key.SetValue("DBSERVER", "srv");
                key.SetValue("DBNAME", "bririza");
                key.SetValue("DBUSERID", "sa");
                // "hemlig" as Base64 with its padding removed, as the profiles store it.
                key.SetValue("DBPASSWORD", "aGVtbGln".TrimEnd('='));
            }
            // The second profile has SSPI integrated security and no user or password.
            using (var key = Registry.CurrentUser.CreateSubKey(path + id + "Sspi"))
            {
                key.SetValue("DBSERVER", "srv2");
                key.SetValue("DBNAME", "b2");
                key.SetValue("INTEGRATED_SECURITY", "SSPI");
            }
            try
            {
                Assert.Contains(id, BririZaDatabase.LoadDbIds(), StringComparer.OrdinalIgnoreCase);
                // LoadDbIds lists the user profile but not the SSPI one.
                Assert.DoesNotContain(id + "Sspi", BririZaDatabase.LoadDbIds(), StringComparer.OrdinalIgnoreCase);
                Assert.Equal("Persist Security Info=False;User ID=sa;Password=hemlig;Initial Catalog=bririza;Data Source=srv", new BririZaDatabase(id).Connectionstring);
                var sspi = new BririZaDatabase(id + "Sspi");
                Assert.True(sspi.Integrated);
                Assert.Equal("Persist Security Info=False;Integrated Security=true;Initial Catalog=b2;Data Source=srv2", sspi.Connectionstring);
                // Opening a profile that does not exist throws a message containing "findes ikke".
                var missing = Assert.Throws<Exception>(() => new BririZaDatabase(id + "Mangler"));
                Assert.Contains("findes ikke", missing.Message);
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(path + id, false);
                Registry.CurrentUser.DeleteSubKeyTree(path + id + "Sspi", false);
            }
        }

        [Fact]
        public void ValueConvertersTurnDbNullAndBadValuesIntoTheirDefaults()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // da-DK uses a comma as its decimal separator, yet "12.50" still parses as 12.50.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("da-DK");
            try
            {
                Assert.Equal(12.50m, BririZaDatabase.GetDecimalValue("12.50"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            // DBNull gives null from the nullable getters. Text that is not a number gives null,
            // or the supplied default where one is given.
            Assert.Null(BririZaDatabase.GetDecimalValue(DBNull.Value));
            Assert.Equal(5, BririZaDatabase.GetIntValue("5"));
            Assert.Null(BririZaDatabase.GetIntValue("x"));
            Assert.Null(BririZaDatabase.GetIntValue(DBNull.Value));
            Assert.Null(BririZaDatabase.GetDatetimeValue(DBNull.Value));
            Assert.Equal(7, BririZaDatabase.GetValue("x", 7));
            Assert.Equal(7, BririZaDatabase.GetValue(DBNull.Value, 7));
            // Without a default, a bad value gives default(int), which is 0.
            Assert.Equal(0, BririZaDatabase.GetValue<int>("x"));
            Assert.Equal(7, new Aware().Value("x", 7));
        }
    }

    public class KonvBririZaDbFaultTests
    {
        [Fact]
        public void GetDatetimeValueFromIntReadsAnOleDayNumber()
        {
            // The integer is read as an OLE Automation day number.
            Assert.Equal(new DateTime(2025, 1, 31), BririZaDatabase.GetDatetimeValueFromInt(45688));
        }

        [Fact]
        public void SqlHelperWritesADoubleWithAPointInADanishCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("da-DK");
            try
            {
                // A double is written with a point even under a comma culture.
                Assert.Equal("1.5", SqlHelper.ConvertToSqlString(1.5d));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void QueryThreadWithoutSubscribersNeitherThrowsOnErrorNorOnStop()
        {
            // No handlers are attached. Stop is called first, and then ThreadMethod runs on the
            // test thread; neither may throw, and the error lands in Message.
            var thread = new QueryThread { SqlConnectionString = "no connection string", SqlString = "select 1" };

            thread.Stop();
            thread.ThreadMethod(null);

            Assert.False(string.IsNullOrEmpty(thread.Message));
        }

        [Fact]
        public void QueryThreadStoppedWhileConnectingReportsOnlyAnAbort()
        {
            // Port 0 lets the system pick a free port. The listener takes the TCP connection but
            // never answers, so the SQL login waits out its 30-second timeout.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
                var thread = new QueryThread { SqlConnectionString = $"Data Source=127.0.0.1,{port};User ID=a;Password=b;Connect Timeout=30", SqlString = "select 1" };
                var statuses = new System.Collections.Concurrent.ConcurrentQueue<int>();
                thread.OnDone += s => statuses.Enqueue(s);

                thread.DoWork("T", new DataSet());
                Thread.Sleep(1000);
                // Stopping while the connection hangs must give exactly one report, status 2, with
                // no error status after it.
                thread.Stop();
                Thread.Sleep(1000);

                Assert.Equal(new[] { 2 }, statuses.ToArray());
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void FinansCalcLetsAFailedConnectionThrowInsteadOfGivingZero()
        {
            // Nothing listens on loopback port 1, and a 2-second timeout keeps the test short.
            // Every saldo fetch must throw rather than return a number.
            const string noServer = "Data Source=127.0.0.1,1;User ID=a;Password=b;Connect Timeout=2";
            var from = new DateTime(2025, 1, 1);
            var to = new DateTime(2025, 12, 31);

            Assert.ThrowsAny<Exception>(() => FinansCalc.FetchPrimoSaldo(noServer, 1, "K", from));
            Assert.ThrowsAny<Exception>(() => FinansCalc.FetchUltimoSaldo(noServer, 1, "K", from, to));
            Assert.ThrowsAny<Exception>(() => FinansCalc.FetchPrimoSaldoStatuskonto(noServer, 1, "K", from));
            Assert.ThrowsAny<Exception>(() => FinansCalc.FetchUltimoSaldoStatuskonto(noServer, 1, "K", from, to));
        }
    }

    public class KonvBririZaHelperTests
    {
        [Fact]
        public void SqlHelperWritesSqlLiterals()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("da-DK");
            try
            {
                // The expected literals are: null becomes NULL, and quotes inside a string are
                // doubled. Decimals and floats keep a point under da-DK, and integers are written
                // as they are.
                Assert.Equal("NULL", SqlHelper.ConvertToSqlString(null));
                Assert.Equal("'O''Brien'", SqlHelper.ConvertToSqlString("O'Brien"));
                Assert.Equal("1.5", SqlHelper.ConvertToSqlString(1.5m));
                Assert.Equal("2.25", SqlHelper.ConvertToSqlString(2.25f));
                // Date parts are not zero-padded. Month 3, day 5 and hour 7 give "2020-3-5
                // 7:4:9.005" inside convert(..., 121).
                Assert.Equal("convert(DateTime, '2020-3-5 7:4:9.005', 121)", SqlHelper.ConvertToSqlString(new DateTime(2020, 3, 5, 7, 4, 9, 5)));
                Assert.Equal("42", SqlHelper.ConvertToSqlString(42));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void JaNejStringsConvertWithTheirDefaults()
        {
            // An unrecognised "x" counts as true for JaNej, while null counts as false for NejJa.
            // The nullable form gives null for "x".
            Assert.True("j".JaNejStrengTilBoolean());
            Assert.False("N".JaNejStrengTilBoolean());
            Assert.True("x".JaNejStrengTilBoolean());
            Assert.False(((string)null).NejJaStrengTilBoolean());
            Assert.Null("x".JaNejStrengTilNullableBoolean());
            Assert.Equal("J", true.BooleanTilJaNejStreng());
            // A null bool? maps to "N" in the NejJa variant and to "J" in the JaNej variant.
            Assert.Equal("N", ((bool?)null).NullableBooleanTilNejJaStreng());
            Assert.Equal("J", ((bool?)null).NullableBooleanTilJaNejStreng());
            Assert.True("n".ErGyldigJaNejStreng());
            Assert.False(((string)null).ErGyldigJaNejStreng());
            Assert.Null(" ".WhiteSpaceToNull());
            Assert.Equal("d", "".WhiteSpaceToDefault("d"));
        }

        [Fact]
        public void SafeGetOnADataRowGivesTheValueOrADefault()
        {
            var table = new DataTable();
            table.Columns.Add("Navn", typeof(string));
            table.Columns.Add("Tal", typeof(int));
            var row = table.Rows.Add("Hansen", DBNull.Value);

            // SafeGet works by column name or index. DBNull and a missing column give default(T)
            // or the supplied default, and so does a string read as int.
            Assert.Equal("Hansen", row.SafeGet<string>("Navn"));
            Assert.Equal("Hansen", row.SafeGet<string>(0));
            Assert.Equal(0, row.SafeGet<int>("Tal"));
            Assert.Equal(9, row.SafeGet("Tal", 9));
            Assert.Equal(9, row.SafeGet(1, 9));
            Assert.Equal(0, row.SafeGet<int>("Mangler"));
            Assert.Equal(9, row.SafeGet("Navn", 9));
        }
    }
}
