/*
 * Four static queries return a ledger sum from FinPos for one company number and one Art. The
 * Primo variants sum entries before fromDate; the Ultimo variants sum entries up to and including
 * todate. FetchPrimoSaldo and FetchUltimoSaldo join FinKtoPlanArter and start the sum either at a
 * fixed early date or at the fiscal year containing fromDate, depending on the account type's code
 * group, while the Statuskonto variants have no lower bound. Each call opens and closes its own
 * connection, and any failure throws to the caller.
 */
using KonvBririZaToolbox.Db;
using System;
using System.Data.SqlClient;
using System.Text;

namespace KonvBririZaToolbox.Finans
{
    public class FinansCalc
    {
        /// <summary>
        /// Opening balance: entries strictly before fromDate, counted from the start of the fiscal
        /// year that contains fromDate. A failed connection or query throws to the caller, so it is
        /// never taken for an empty ledger.
        /// </summary>
        public static decimal FetchPrimoSaldo(string connectionString, int finSelskabNr, string art, DateTime fromDate)
        {
            decimal saldo = 0;

            StringBuilder sb = new StringBuilder();

            sb.AppendLine("  Select ");
            // The inner coalesce counts a NULL belob as 0, and the outer one turns an empty match
            // into 0: amounts 100, NULL and -40 give 60, and no rows give 0.
            sb.AppendLine("   coalesce(sum(coalesce(belob,0)),0) ");

            sb.AppendLine("  from FinPos P  (NOLOCK) ");
            sb.AppendLine("    join FinKtoPlanArter FK (NOLOCK) on (fk.FinKtoPlanArterId = p.FinKtoPlanArterId)");
            sb.AppendLine(string.Format("  where P.Finselskabnr = {0}", finSelskabNr));
            sb.AppendLine("  and P.Art = @art");
            // The DateTime is written as a style-121 literal that keeps its time part, so an entry
            // at exactly fromDate is excluded here but included by an Ultimo query whose todate
            // equals it.
            sb.AppendLine("  and bogforingsdato < " + SqlHelper.ConvertToSqlString(fromDate));

            //*** Hvis det gælder debitorer og kreditorkonti tages der IKKE hensyn til regnskabsperioden.
            sb.AppendLine(" and  BogforingsDato >= case (select kodetabelgruppe from kode (NOLOCK) where kodeid = fk.Kontotype)");
            // Code groups 3 and 4 get a fixed early lower bound, so all of their earlier history
            // is counted.
            sb.AppendLine("                          when 3 then '1900-01-01'");
            sb.AppendLine("                          when 4 then '1900-01-01'");
            // Otherwise the bound is the latest fiscal-year DatoFra not after fromDate; if no such
            // year exists, the subquery is NULL, the comparison is never true, and those entries
            // add nothing.
            sb.AppendLine("                          else (select TOP 1 FA.DatoFra from FinRegnskabsAar FA (NOLOCK) ");
            sb.AppendLine(string.Format("            where fa.FinSelskabNr = {0} and fa.Datofra <= {1} order by fa.Datofra desc)", finSelskabNr, SqlHelper.ConvertToSqlString(fromDate)));
            sb.AppendLine("                      end ");

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand readcmd = new SqlCommand(sb.ToString(), connection);
                // Art is passed as a parameter; a null art becomes DBNull, and since P.Art = NULL
                // never matches, the result is then 0.
                readcmd.Parameters.AddWithValue("@art", (object)art ?? DBNull.Value);

                connection.Open();
                using (var readsqldatareader = readcmd.ExecuteReader())
                {
                    // An aggregate without GROUP BY returns exactly one row, so Read succeeds and
                    // the coalesced value is never NULL.
                    if (readsqldatareader.Read())
                        saldo = readsqldatareader.GetDecimal(0);
                }
            }



            return saldo;
        }
        /// <summary>
        /// The fiscal year is chosen from fromdate, not todate: when the two fall in different
        /// fiscal years, the sum starts at the beginning of fromdate's year and runs through
        /// todate.
        /// </summary>
        public static decimal FetchUltimoSaldo(string connectionString, int finSelskabNr, string art, DateTime fromdate, DateTime todate)
        {
            decimal saldo = 0;

            StringBuilder sb = new StringBuilder();

            sb.AppendLine("  Select ");
            sb.AppendLine("   coalesce(sum(coalesce(belob,0)),0) ");

            sb.AppendLine("  from FinPos P  (NOLOCK) ");
            sb.AppendLine("    join FinKtoPlanArter FK (NOLOCK) on (fk.FinKtoPlanArterId = p.FinKtoPlanArterId)");
            sb.AppendLine(string.Format("  where P.Finselskabnr = {0}", finSelskabNr));
            sb.AppendLine("  and P.Art = @art");
            // The bound is inclusive and keeps todate's time part, so a todate at midnight leaves
            // out later entries on that day.
            sb.AppendLine("  and bogforingsdato <= " + SqlHelper.ConvertToSqlString(todate));

            //*** Hvis det gælder debitorer og kreditorkonti tages der IKKE hensyn til regnskabsperioden.
            sb.AppendLine(" and  BogforingsDato >= case (select kodetabelgruppe from kode (NOLOCK) where kodeid = fk.Kontotype)");
            sb.AppendLine("                          when 3 then '1900-01-01'");
            sb.AppendLine("                          when 4 then '1900-01-01'");
            sb.AppendLine("                          else (select TOP 1 FA.DatoFra from FinRegnskabsAar FA (NOLOCK) ");
            sb.AppendLine(string.Format("            where fa.FinSelskabNr = {0} and fa.Datofra <= {1} order by fa.Datofra desc)", finSelskabNr, SqlHelper.ConvertToSqlString(fromdate)));
            sb.AppendLine("                      end ");

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand readcmd = new SqlCommand(sb.ToString(), connection);
                readcmd.Parameters.AddWithValue("@art", (object)art ?? DBNull.Value);

                connection.Open();
                using (var readsqldatareader = readcmd.ExecuteReader())
                {
                    if (readsqldatareader.Read())
                        saldo = readsqldatareader.GetDecimal(0);
                }
            }

            return saldo;
        }


        /// <summary>
        /// Without the account join or a lower bound, this sums every entry of the company and Art
        /// before fromDate, whatever the account type.
        /// </summary>
        public static decimal FetchPrimoSaldoStatuskonto(string connectionString, int finSelskabNr, string art, DateTime fromDate)
        {
            decimal saldo = 0;

            StringBuilder sb = new StringBuilder();

            sb.AppendLine("  Select ");
            sb.AppendLine("   coalesce(sum(coalesce(belob,0)),0) ");

            sb.AppendLine("  from FinPos P  (NOLOCK) ");
            sb.AppendLine(string.Format("  where P.Finselskabnr = {0}", finSelskabNr));
            sb.AppendLine("  and P.Art = @art");
            sb.AppendLine("  and bogforingsdato < " + SqlHelper.ConvertToSqlString(fromDate));

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand readcmd = new SqlCommand(sb.ToString(), connection);
                readcmd.Parameters.AddWithValue("@art", (object)art ?? DBNull.Value);

                connection.Open();
                using (var readsqldatareader = readcmd.ExecuteReader())
                {
                    if (readsqldatareader.Read())
                        saldo = readsqldatareader.GetDecimal(0);
                }
            }

            return saldo;
        }
        /// <summary>
        /// Sums every entry of the company and Art up to and including todate, counting from the
        /// first entry on.
        /// </summary>
        public static decimal FetchUltimoSaldoStatuskonto(string connectionString, int finSelskabNr, string art, DateTime fromdate, DateTime todate)
        {
            decimal saldo = 0;

            StringBuilder sb = new StringBuilder();

            sb.AppendLine("  Select ");
            sb.AppendLine("   coalesce(sum(coalesce(belob,0)),0) ");

            sb.AppendLine("  from FinPos P  (NOLOCK) ");
            sb.AppendLine(string.Format("  where P.Finselskabnr = {0}", finSelskabNr));
            sb.AppendLine("  and P.Art = @art");
            sb.AppendLine("  and bogforingsdato <= " + SqlHelper.ConvertToSqlString(todate));

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand readcmd = new SqlCommand(sb.ToString(), connection);
                readcmd.Parameters.AddWithValue("@art", (object)art ?? DBNull.Value);

                connection.Open();
                using (var readsqldatareader = readcmd.ExecuteReader())
                {
                    if (readsqldatareader.Read())
                        saldo = readsqldatareader.GetDecimal(0);
                }
            }

            return saldo;
        }
    }
}
