/*
 * Reads and writes a Windows INI file: three methods scan the file line by line with a
 * StreamReader, and the single-key read and write go through the kernel32 private-profile
 * functions. The only shared state is FileName and CommentSeparator, so FileName must point to an
 * existing file before any call. Every method checks that file first and shows a message box when
 * it is missing. The scanning methods also show one on a read error, and they return null in both
 * cases instead of throwing.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace IniHandling
{
    public class INI
    {
        #region API-Functions

        /// <summary>
        /// Win32 call that writes Key=val into the given section of filePath, adding the section or
        /// key if it does not exist yet.
        /// </summary>
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        /// <summary>
        /// Win32 call that copies the value of key into retVal, at most size characters, and yields
        /// def when the key is absent.
        /// </summary>
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        #endregion

        /// <summary>
        /// Path used by every method, both for File.Exists checks and for the kernel32 calls.
        /// </summary>
        private String _FileName;
        /// <summary>
        /// Der Dateiname inklusive Pfad, mit dem die API-Funktionen arbeiten
        /// </summary>
        public String FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }
        /// <summary>
        /// Only the first character is used, as the split character that cuts a value off at an
        /// inline comment in INIReadKey.
        /// </summary>
        private String _CommentSeparator;
        /// <summary>
        /// In der INI-Datei markierte Zeichen, denen nach etwaiger Kommentar folgt
        /// </summary>
        public String CommentSeparator
        {
            get { return _CommentSeparator; }
            set { _CommentSeparator = value; }
        }

        #region INIGetAll

        /// <summary>
        /// Alle Sections und Keys aus der angegebenen INI-Datei lesen
        /// </summary>
        /// <returns>Sektion und Key-Values</returns>
        public System.Array INIGetAll()
        {
            // Counts headers seen so far, so that the first header does not push an entry into
            // LstValues.
            int SectionCount = 0;
            char[] Separator = { '=' };
            List<string> LstSections = new List<string>();
            // Collects the split lines of the section currently being read; it is copied into
            // LstValues when the next header or the end of the file is reached.
            List<Array> LstKeys = new List<Array>();
            List<Array> LstValues = new List<Array>();

            if (!string.IsNullOrEmpty(_FileName) && File.Exists(_FileName))
            {
                try
                {
                    using (StreamReader Datei = new StreamReader(_FileName))
                    {
                        string line;
                        while ((line = Datei.ReadLine()) != null)
                        {
                            line = line.Trim();
                            // A header is any trimmed line that starts with '[' and ends with ']'.
                            if (line.StartsWith("[") && line.EndsWith("]"))
                            {
                                // Replace removes every bracket in the line, so "[a[b]]" is stored
                                // as "ab".
                                LstSections.Add(line.Replace("[", "").Replace("]", ""));

                                // Values in den zweidimensionalen Array setzen.
                                if (SectionCount > 0)
                                {
                                    LstValues.Add(LstKeys.ToArray());
                                }
                                // Any lines that come before the first header are collected here
                                // and then discarded at the first header.
                                LstKeys.Clear();

                                SectionCount++;
                            }
                            else
                            {
                                // Every other line is kept, including blank and ';' lines, split
                                // on each '=': "a=b=c" gives {"a","b","c"} and a blank line gives
                                // {""}.
                                LstKeys.Add(line.Split(Separator));
                            }
                        }
                    }
                    // Werte des letzten Durchgangs.
                    LstValues.Add(LstKeys.ToArray());
                }
                catch (Exception Fehler)
                {
                    // On any read error the user sees the message and the caller gets null.
                    MessageBox.Show("Datei konnte nicht gelesen werden!" + "\rFehler: " + Fehler.Message, "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return null;
                }

                // With no header at all, sections stay empty while LstValues still holds one
                // entry, so the two arrays are then not index-aligned.
                Array ValArray = LstValues.ToArray();
                Array SecArray = LstSections.ToArray();
                // Result is a one-row Array[][]: [0][0] holds the section names and [0][1] holds
                // one array of split lines per section. For "[A] x=1 [B] y=2" that is {"A","B"}
                // and {{{"x","1"}}, {{"y","2"}}}.
                Array[][] SecKey = { new Array[] { SecArray, ValArray } };
                return SecKey;
            }
            else
            {
                MessageBox.Show("INI-Datei nicht gefunden!", "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return null;
            }
        }

        #endregion

        #region INIGetSections

        /// <summary>
        /// Alle Sections aus der angegebenen INI-Datei lesen
        /// </summary>
        /// <returns>Array mit Sectionen</returns>
        public String[] INIGetSections()
        {
            List<String> LstKeys = new List<String>();

            if (!string.IsNullOrEmpty(_FileName) && File.Exists(_FileName))
            {
                try
                {
                    using (StreamReader Datei = new StreamReader(_FileName))
                    {
                        string line;
                        while ((line = Datei.ReadLine()) != null)
                        {
                            line = line.Trim();
                            if (line.StartsWith("[") && line.EndsWith("]"))
                            {
                                // Names are returned in file order; a section that appears twice
                                // is listed twice.
                                LstKeys.Add(line.Replace("[", "").Replace("]", ""));
                            }
                        }
                        return LstKeys.ToArray();
                    }
                }
                catch (Exception Fehler)
                {
                    MessageBox.Show("Datei konnte nicht gelesen werden!" + "\rFehler: " + Fehler.Message, "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return null;
                }
            }
            else
            {
                MessageBox.Show("INI-Datei nicht gefunden!", "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return null;
            }
        }

        #endregion

        #region INIGetKeys

        /// <summary>
        /// Alle Keys in einer Sektion lesen
        /// </summary>
        /// <param name="Section">Sektionename</param>
        /// <returns>Array mit Keys</returns>
        public String[] INIGetKeys(String Section)
        {
            // Set by each header, so only lines under a matching header are collected; if the
            // section occurs more than once, keys from every occurrence are returned.
            bool SectionFound = false;
            char[] Separator = { '=' };
            List<String> LstKeys = new List<String>();

            if (!string.IsNullOrEmpty(_FileName) && File.Exists(_FileName))
            {
                try
                {
                    using (StreamReader Datei = new StreamReader(_FileName))
                    {
                        string line;
                        while ((line = Datei.ReadLine()) != null)
                        {
                            line = line.Trim();
                            if (line.StartsWith("[") && line.EndsWith("]"))
                            {
                                // Exact, case-sensitive comparison of the bracket-stripped header
                                // with Section.
                                if (line.Replace("[", "").Replace("]", "") == Section)
                                {
                                    SectionFound = true;
                                }
                                else
                                {
                                    SectionFound = false;
                                }
                            }
                            else
                            {
                                // Prüfen, ob die Zeile gültig ist.
                                if (SectionFound && !line.StartsWith(";") && line != "")
                                {
                                    // ';' lines and blank lines are skipped.
                                    LstKeys.Add(line.Split(Separator)[0]);
                                }
                            }
                        }
                        // Each key is the text before the first '=', so a line without '='
                        // contributes the whole line. An empty array means the section was not
                        // found or holds no keys.
                        return LstKeys.ToArray();
                    }
                }
                catch (Exception Fehler)
                {
                    MessageBox.Show("Datei konnte nicht gelesen werden!" + "\rFehler: " + Fehler.Message, "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return null;
                }
            }
            else
            {
                MessageBox.Show("INI-Datei nicht gefunden!", "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return null;
            }
        }
        #endregion

        #region INIReadKey
        /// <summary>
        /// Den Value zu einem Key einer bestimmten Section lesen
        /// </summary> 
        /// <param name="Section">Section die gelesen werden soll</param>
        /// <param name="Key">Schlüssel der gelesen werden soll</param>
        /// <returns>Den Wert des Schlüssels</returns>
        public String INIReadKey(String Section, String Key)
        {
            // Kommentartrennzeichen
            char[] Separator = { Convert.ToChar(_CommentSeparator.Substring(0, 1)) };
            if (!string.IsNullOrEmpty(_FileName) && File.Exists(_FileName))
            {
                // An empty Section or Key returns null without a message, unlike a missing file.
                if (!Section.Equals("") && !Key.Equals(""))
                {
                    // The buffer holds 255 characters, and the API copies at most that many, so
                    // longer values come back shortened.
                    StringBuilder retVal = new StringBuilder(255);
                    // Default "" makes a missing key return an empty string rather than null.
                    GetPrivateProfileString(Section, Key, "", retVal, 255, _FileName);
                    // Cuts the value at the first comment character: with CommentSeparator ";" the
                    // entry "42 ;note" returns "42 ", trailing space kept.
                    return (retVal.ToString()).Split(Separator)[0];
                }
                else
                {
                    return null;
                }
            }
            else
            {
                MessageBox.Show("INI-Datei nicht gefunden!", "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return null;
            }
        }
        #endregion

        #region INIWriteKey

        /// <summary>
        /// Eintrag eines in einer bestimmten Section hinzufügen
        /// </summary> 
        /// <param name="Section">Section die der neue Key bekommen soll</param>
        /// <param name="Key">Name des neuen Keys</param>
        /// <param name="Val">Wert des neuen Keys</param>
        public void INIWriteKey(String Section, String Key, String Val)
        {
            // Kommentartrennzeichen
            char[] Separator = string.IsNullOrEmpty(_CommentSeparator) ? new char[0] : new char[] { Convert.ToChar(_CommentSeparator.Substring(0, 1)) };
            // The file must already exist; otherwise only the message is shown and nothing is
            // written.
            if (!string.IsNullOrEmpty(_FileName) && File.Exists(_FileName))
            {
                if (!Section.Equals("") && !Key.Equals(""))
                {
                    StringBuilder retVal = new StringBuilder(255);
                    // Val is written as given, and the API's return value is not checked.
                    WritePrivateProfileString(Section, Key, Val, _FileName);
                }
                else
                {
                    // Shown when Section or Key is empty; nothing is written in that case.
                    MessageBox.Show("Parameter sind unvollständig!", "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            else
            {
                MessageBox.Show("INI-Datei nicht gefunden!", "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        #endregion
    }
}
