/*
 * Checks the license for one program code through ModulHandler. It uses the keys in an IFInitInfo
 * plus the customer and service number from ServiceDetaljer. Failures are logged as warnings and
 * reported as false rather than thrown, including missing inputs, a non-numeric service number and
 * errors from the license call.
 */
using System;
using KonvBririZaToolbox;
using ModuleCaller;
using KonvBririZaToolbox.Db;
using PritaRen;
using Microsoft.Extensions.Logging;
using KonvToolboxWin;
using Microsoft.Extensions.Logging.Abstractions;

namespace IMelroRen
{
    public static class LicenseValidation
    {
        private static readonly ILogger _logger = LoggerFactory.CreateLogger();

        public static bool IsLicenseValid(IFInitInfo initInfo, ServiceDetaljer serviceDetaljer, int programCode, string version = "1.0.0.0")
        {
            try
            {
                // This throw sits inside the try, so it ends in the catch below: it is logged and
                // returns false. A null initInfo fails on the first check with a
                // NullReferenceException and ends the same way.
                if (initInfo.ApiKey == null ||
                    initInfo.ClientKey == null ||
                    initInfo.ClientSecret == null ||
                    serviceDetaljer == null)
                        throw new NullReferenceException("Der er sket en fejl under valideringen, en af følgende parameter var null: " +
                        $"{nameof(initInfo.ApiKey)}={(initInfo.ApiKey == null ? "null" : "***")}, {nameof(initInfo.ClientKey)}={initInfo.ClientKey}, {nameof(initInfo.ClientSecret)}={(initInfo.ClientSecret == null ? "null" : "***")}, {nameof(serviceDetaljer)}={serviceDetaljer}");


                var licensResult = ModulHandler.IsLicenseValid(
                    initInfo.ApiKey, initInfo.ClientKey, initInfo.ClientSecret, 
                    serviceDetaljer.Debitor, Convert.ToInt32(serviceDetaljer.ServiceNr), 
                    programCode, false, version);


                // A null result counts as invalid.
                return licensResult?.IsValid ?? false;
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Licens validering fejlede på programkode: {programCode}", programCode);
                return false;
            }
        }
    }
}
