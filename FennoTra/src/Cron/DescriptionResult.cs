/*
 * Pairs a CronResult code with the user-facing text; GetDescription returns one for every outcome,
 * success or failure.
 */
namespace FennoTra.Cron
{
    
    public class DescriptionResult
    {
        public DescriptionResult(CronResult responseCode, string humanReadable)
        {
            ResponseCode = responseCode;
            HumanReadable = humanReadable;
        }

        public CronResult ResponseCode { get; set; }
        public string HumanReadable { get; set; }

    }
}
