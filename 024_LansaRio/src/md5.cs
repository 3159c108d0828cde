/*
 * Turns a string into an uppercase MD5 hex digest and builds random keys from a fixed alphabet
 * using a cryptographic random source.
 */
using System;
using System.Security.Cryptography;

namespace LansaRio
{
   public class md5
   {
	  public string HashLic(string _val, bool GrossKlein)
	  {
		 // MD5-Hash für einen String generieren
		 if (!GrossKlein)
		 {
			// Umwandeln in UPPERCASE, wenn GrossKlein auf false steht
			_val = _val.ToUpper();
		 }
		 System.Security.Cryptography.MD5CryptoServiceProvider x = new System.Security.Cryptography.MD5CryptoServiceProvider();
		 byte[] bs = System.Text.Encoding.ASCII.GetBytes(_val);
		 bs = x.ComputeHash(bs);
		 _val = "";
		 foreach (byte b in bs)
		 {
			// Each byte becomes two hex digits. For example, 10 gives "a", which is padded to
			// "0a", so the 16 hash bytes yield 32 characters.
			_val += Convert.ToString(b, 16).PadLeft(2, '0');
		 }
		 _val = _val.ToUpper(); // UPPERCASE für jeden Fall
		 return _val;
	  }

	  public string GenPass()
	  {
		 // Erstellen eines BackDown-Keys
		 int _LenRObin = 7;
		 string _alphaChar = "axfthnkolsxdfvbhjnztwdse";
		 string _hexChar = "0123456789";
		 _alphaChar = _alphaChar + _hexChar;
		 _alphaChar = _alphaChar + "QSCFTZJMKOPAYDCGBJMLIHZFRSW";
		 string _val = "";
		 using (RNGCryptoServiceProvider _ran = new RNGCryptoServiceProvider())
		 {
			byte[] _buf = new byte[4];
			// The condition uses <=, so the loop runs eight times and the key has eight
			// characters.
			for (int _i = 0; _i <= _LenRObin; _i++)
			{
			   _ran.GetBytes(_buf);
			   // Four random bytes form an unsigned number, and its remainder by the alphabet
			   // length is always a valid index.
			   int _ranNum = (int)(BitConverter.ToUInt32(_buf, 0) % (uint)_alphaChar.Length);
			   _val = _val + _alphaChar.Substring(_ranNum, 1);
			}
		 }
		 return _val;
	  }
   }
}
