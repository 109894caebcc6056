namespace KonvBririZaToolbox
{
    /// <summary>
    /// The customer's debitor and service numbers as stored in the database's system parameters.
    /// </summary>
    public class ServiceDetaljer
    {
        public string Debitor { get; set; }
        public string ServiceNr { get; set; }
    }
}
