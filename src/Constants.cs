using System;

namespace MacMBoxExport
{
    // Product names, config file, keys and addresses of the program
    public static class Constants
    {
        //Folder of the config file (under the home folder) and of the logs (under Desktop/TalsaTix)
        public const string PRODUCTNAMEDIR = "ODTConverter";

        //Config file that holds the product type, one encrypted line an entry
        public const string CONFIGFILE = "ODTConverter.cfg";

        //Product name in the two labels of the window
        public const string PRODUCTNAMEFORIMAGE1 = "ODT Converter";
        public const string PRODUCTNAMEFORIMAGE2 = "Convert OpenDocument text files to 19 formats";

        //Window titles of the standard and trial editions
        public const string STANDARD_PRODUCTNAME = "ODT Converter";
        public const string PRODUCTNAMEDEMO = "ODT Converter - Trial Edition";

        //Key that encrypts the config file lines, and the same key that decrypts them
        public const string SECURITY_KEY = "ODTConverter-config-key-2017";
        public const string ENC_DEC_KEY = SECURITY_KEY;

        public const string BUYURL = "https://www.example.com/odt-converter/buy";
        public const string HELPURL = "https://www.example.com/odt-converter/help";
        public const string SUPPORTURL = "https://www.example.com/odt-converter/support";

        //Licence server that activates a key; the environment variable overrides it
        public const string LICENCESERVERURL = "https://licence.example.com/odt-converter/activate";
        public const string LICENCESERVERURL_VARIABLE = "ODTCONVERTER_LICENCE_SERVER";
    }
}
