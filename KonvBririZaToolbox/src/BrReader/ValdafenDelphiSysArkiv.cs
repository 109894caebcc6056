/*
 * Holds two integer archive signatures and four message texts, two of which are composite format
 * strings.
 */
namespace KonvBririZaToolbox.BrReader
{
    public class ValdafenDelphiSysArkiv
    {
        public static int ArkivSignature1 = 220368;
        public static int ArkivSignature2 = 230368;


        public class Constants
        {
            public static readonly string SFejlIKaldTilObjektetAfTypenHarIk = "Fejl i kald til {0}. Objektet af typen {1} har ikke et Id";
            public static readonly string SIkkeEnArkivStream = "Ikke en arkiv stream!";
            public static readonly string SIkkeEnKomponentstreamEllerKompon = "Ikke en komponentstream eller komponent tilknyttet";
            /// <summary>
            /// The {0} and {1} placeholders here and in SFejlIKaldTilObjektetAfTypenHarIk are
            /// filled by string.Format.
            /// </summary>
            public static readonly string SSkulleLaeseMenArkivStreamSizeErK = "Skulle læse {0} men arkiv stream size er kun {1}";
        }
    }
}
