using System;
using System.Text;
using System.Security.Cryptography;

namespace csExtensions.Security
{
    public static class md5
    {
        /// <summary> "FALSE" = Eingabe wird vor dem Hashen in Großbuchstaben umgewandelt; Ergebnis immer in Großbuchstaben</summary>
        public static string ToMD5(string _val, bool GrossKlein)
        {

            
            // md5Instanz erzeugen
            if (!GrossKlein) _val = _val.ToUpper();
            // Produces a 16-byte hash, written below as 32 hex characters.
            MD5CryptoServiceProvider _MD5Crypt = new MD5CryptoServiceProvider();

            // String in ein Byte-Array konvertieren
            byte[] _valBytes = new System.Text.ASCIIEncoding().GetBytes(_val);

            // Hash erzeugen
            byte[] _md5Bytes = _MD5Crypt.ComputeHash(_valBytes);

            // Hex-String erzeugen
            _val = "";
            for (int i = 0; i < _md5Bytes.Length; i++)
            {
                // PadLeft keeps two digits per byte, so 0x0A becomes "0a" rather than "a".
                _val += Convert.ToString(_md5Bytes[i], 16).PadLeft(2, '0');
            }

            _val = _val.ToUpper();
            return _val;


        }
     

    }
}
