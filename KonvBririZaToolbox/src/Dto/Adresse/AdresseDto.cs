/*
 * Holds one address record as plain settable properties with no logic, so any combination of
 * values, including all nulls, is accepted. Numbers and dates are nullable so a database NULL can
 * be carried. Properties whose names end in JN are strings rather than bools, in the form that the
 * J/N helpers in StringExtentions convert.
 */
using System;

namespace KonvBririZaToolbox.Dto.Adresse
{
    public class AdresseDto
    {
        public int? AdresseIdent { get; set; }
        /// <summary>
        /// FraDato and TilDato, like KontaktFraDato and KontaktTilDato, are independent values;
        /// nothing here keeps a start before its end or requires both to be set.
        /// </summary>
        public DateTime? FraDato { get; set; }
        public int? AdresseId { get; set; }
        public string SogeNavn { get; set; }
        public string Titel { get; set; }
        public string Navn1 { get; set; }
        public string Navn2 { get; set; }
        public string Adresse1 { get; set; }
        public string Adresse2 { get; set; }
        public string PostNr { get; set; }
        public string TelefonPrivat { get; set; }
        public string TelefonArbejde { get; set; }
        public string TelefaxPrivat { get; set; }
        public string TelefaxArbejde { get; set; }
        public string TelefonMobil { get; set; }
        public string Email { get; set; }
        public DateTime? Fodselsdato { get; set; }
        public string CPRnrSEnr { get; set; }
        public string FirmaJN { get; set; }
        public string Traeffetid { get; set; }
        public string BeskyttetJN { get; set; }
        public DateTime? TilDato { get; set; }
        public string Hjemmeside { get; set; }
        /// <summary>
        /// Nationalitet, UdannelsesNR and AdresseType hold ints, not text, and stay null when no
        /// value is set.
        /// </summary>
        public int? Nationalitet { get; set; }
        public int? UdannelsesNR { get; set; }
        public int? AdresseType { get; set; }
        public string KontaktNavn1 { get; set; }
        public string KontaktNavn2 { get; set; }
        public string TelefonDirekte { get; set; }
        public int? MasterAdresseIdent { get; set; }
        public DateTime? KontaktFraDato { get; set; }
        public DateTime? KontaktTilDato { get; set; }
        public string EmailKorrespondanceJN { get; set; }
        public string NemKontoUdbetalingJN { get; set; }
        public DateTime? NemKontoStartDato { get; set; }
        public string NemKontoGodkendtAfModtagerJN { get; set; }
        public DateTime? NemKontoGodkendtDato { get; set; }
        public string NemKontoBemaerkninger { get; set; }
        public string PiRegNrAdr { get; set; }
        public string PiKontoNrAdr { get; set; }
        public string PaamindelseViaSMSJN { get; set; }
        public string KontaktFirmaSEnr { get; set; }
        /// <summary>
        /// CprNrValideret is an int?, unlike the J/N flags, so it is not read with the J/N string
        /// helpers.
        /// </summary>
        public int? CprNrValideret { get; set; }
        public string TelefonInternHemmelig { get; set; }
        public string ValdafenKonv_NemId { get; set; }
        public int? ValdafenKonv_BrugerAdresse { get; set; }
        public string ValdafenKonv_WebBrugerNavn { get; set; }
        public string ValdafenKonv_WebBrugerPW { get; set; }
        public string AdresseAnonymiseretJN { get; set; }
    }
}
