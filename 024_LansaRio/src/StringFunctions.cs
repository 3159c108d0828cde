using System;

namespace LansaRio
{

   public class StringFunctions
   {
	  //**********************************************************************
	  //*
	  //*  Text in Name umwandeln: Entfernt alle Zeichen, die nicht in einem Namen
	  //*  vorkommen dürfen, und kürzt ggfs. auf die gewünschte Länge
	  //*
	  //***********************************************************************
	  public string ToName(string _Val, string _ReplaceWith, int _TrimTo)
	  {
		 // **********************
		 // Zeichen, die raus kommen sollen
		 // **********************
		 string[] _arrReplace = new string[] {"#", "\\", "(", ")", "[", "]", "{", "}", "&", "%", "/", "$", "!", "<", ">", "|",
            ";", ":", ",", ".", ",", "\"", "°", "^", "´", "`", "+", "~", "?", "*", "'"};

		 // Replacement runs in array order; a _ReplaceWith containing a later listed character
		 // would be replaced again.
		 for (int _i = 0; _i < _arrReplace.GetLength(0); _i++)
		 {
			_Val = _Val.Replace(_arrReplace[_i], _ReplaceWith);
		 }

		 // **********************
		 // Ggfs. auf maximale Länge zuschneiden
		 // **********************
		 if (_TrimTo < _Val.Length)
		 {
			_Val = _Val.Remove(_TrimTo);
		 }

		 return (_Val);
	  }
   }
}
