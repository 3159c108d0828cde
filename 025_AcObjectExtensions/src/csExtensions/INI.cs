/*
 * Reads and writes INI files at the path in FileName. Most readers scan the file themselves, line
 * by line: a trimmed line wrapped in brackets is a section header, and other lines are split at
 * '='. INIReadKeyALT and INIWriteKey use the kernel32 profile-string functions instead. Each read
 * reopens the file, and INIGetAll(Boolean) builds nested dictionaries by combining INIGetSections,
 * INIGetKeys and INIReadKey. FileName must be set first, and CommentSeparator must be set before
 * INIReadKeyALT or INIWriteKey; a missing file or a read error shows a warning MessageBox, and
 * most readers then return null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace csExtensions
{
    /// <summary>
    /// Holds no parsed content; each method reads the file named by FileName when called, so the
    /// results reflect the file as it is at that moment.
    /// </summary>
    public class INI
    {
        #region Win32-API

        /// <summary>
        /// Writes val under key in section of filePath through the Win32 profile API, creating the
        /// section or key when absent and replacing the value when present.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        /// <summary>
        /// Copies the value of key into retVal, at most size characters including the terminator,
        /// and copies def instead when the section or key is absent.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        static extern int GetPrivateProfileString(string section, string key, string def, System.Text.StringBuilder retVal, int size, string filePath);

        #endregion

        #region Member
        /// <summary>
        /// Every method checks this path for null, empty and existence before reading, and
        /// INIWriteKey creates the file when it does not exist yet.
        /// </summary>
        string _FileName;
        /// <summary>
        /// INIReadKeyALT uses only its first character, as the inline-comment delimiter.
        /// INIWriteKey writes the whole string as the prefix of a new file's header line. It must
        /// be non-empty before either is called, or Substring(0, 1) throws.
        /// </summary>
        string _CommentSeparator;
        #endregion

        #region Properties
        public string CommentSeparator
        {
            get { return _CommentSeparator; }
            set { _CommentSeparator = value; }
        }

        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }
        #endregion

        #region Methoden

        /// <summary>gibt alle Sektionen mit ihren Schlüsseln und Werten als Dictionary zurück</summary>
        public Dictionary<String, Dictionary<String, String>> INIGetAll(Boolean AsDictionary)
        {
            // Built from several reads: one INIGetSections pass, one INIGetKeys pass per section
            // and one INIReadKey pass per key. A file with 3 sections and 10 keys is therefore
            // opened 14 times.
            Dictionary<String, Dictionary<String, String>> _Ret_INI = new Dictionary<string, Dictionary<string, string>>();

            Dictionary<string, string> _Elements;
            String[] _Sections = INIGetSections();
            // INIGetSections has already shown its warning; here an empty dictionary is returned
            // rather than null.
            if (_Sections == null)
            {
                return _Ret_INI;
            }
            foreach (String _sStr in _Sections)
            {

                _Elements = new Dictionary<string, string>();
                // Keys are listed per header block and sections by exact name, so a section header
                // that appears twice or a key listed twice makes Dictionary.Add throw
                // ArgumentException, which is not caught here.
                foreach (String _kStr in INIGetKeys(_sStr))
                {
                    // INIReadKey matches case-insensitively and returns the first match, so two
                    // keys differing only in case both receive the first one's value.
                    _Elements.Add(_kStr, INIReadKey(_sStr, _kStr));
                }
                _Ret_INI.Add(_sStr, _Elements);
            }
            return _Ret_INI;
        }

        /// <summary>gibt alle Infos (Sektionen und Schlüssel/Werte) als Array zurück</summary>
        public Array INIGetAll()
        {

            // Counts the section headers seen so far; the first header uses it to skip storing the
            // lines read before it.
            int _i = 0;
            char[] _pChar = new char[] { '=' };

            List<string> _SecStr = new List<string>();
            // _KeyVarArrayAll gathers the split lines of the current section; _KeyVarArrayList
            // receives one array per finished section, in the same order as the names in _SecStr.
            List<Array> _KeyVarArrayAll = new List<Array>();
            List<Array> _KeyVarArrayList = new List<Array>();
            if (!string.IsNullOrEmpty(_FileName) && File.Exists(_FileName))
            {
                try
                {
                    using (StreamReader sr = new StreamReader(_FileName))
                    {
                        string line;
                        while ((line = sr.ReadLine()) != null)
                        {

                            line = line.Trim();

                            if (line.StartsWith("[") && line.EndsWith("]"))
                            {
                                _SecStr.Add(line.Replace("[", "").Replace("]", ""));
                                // Lines before the first header are gathered too, but the Clear
                                // below drops them, because nothing is stored while _i is 0.
                                if (_i > 0)
                                {
                                    _KeyVarArrayList.Add(_KeyVarArrayAll.ToArray());
                                }
                                _KeyVarArrayAll.Clear();
                                _i++;

                            }
                            else
                            {
                                // Comments and blank lines are kept here, and the split uses every
                                // '=', so "k=a=b" gives the three parts "k", "a" and "b".
                                _KeyVarArrayAll.Add(line.Split(_pChar));
                            }


                        }
                    }

                    // Stores the last section's lines, which no later header flushes. With no
                    // header at all, this adds every line of the file while _SecStr stays empty.
                    _KeyVarArrayList.Add(_KeyVarArrayAll.ToArray());

                    Array sArr = _KeyVarArrayList.ToArray();
                    Array kArr = _SecStr.ToArray();
                    // The result is a one-element array whose element is {section names,
                    // per-section line arrays}; for "[A]", "x=1", "[B]", "y=2" that is {{"A","B"},
                    // {{["x","1"]}, {["y","2"]}}}.
                    Array RetVal = new[] { new[] { kArr, sArr } };
                    return RetVal;
                }
                catch (Exception _e)
                {
                    MessageBox.Show("Datei konnte nicht gelesen werden!" + "\r" + "Fehler: " + _e.Message, "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }

            }
            else
            {
                MessageBox.Show("INI-Datei nicht gefunden!", "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
        }

        /// <summary>gibt die Sektionen der INI_Datei als Array zurück</summary>
        public string[] INIGetSections()
        {
            List<string> _Sections = new List<string>();
            if (!string.IsNullOrEmpty(_FileName) && File.Exists(_FileName))
            {
                try
                {
                    using (StreamReader sr = new StreamReader(_FileName))
                    {
                        string line;
                        while ((line = sr.ReadLine()) != null)
                        {
                            // Trimming first lets indented headers count. Every '[' and ']' is
                            // removed from the name, not just the outer pair, so "[a[b]]" gives
                            // "ab".
                            line = line.Trim();
                            if (line.StartsWith("[") && line.EndsWith("]"))
                            {
                                _Sections.Add(line.Replace("[", "").Replace("]", ""));
                            }
                        }
                        // A header that appears twice yields its name twice, in file order.
                        return _Sections.ToArray();
                    }
                }
                catch (Exception _e)
                {
                    MessageBox.Show("Datei konnte nicht gelesen werden!" + "\r" + "Fehler: " + _e.Message, "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }
            }
            else
            {
                MessageBox.Show("INI-Datei nicht gefunden!", "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
        }

        /// <summary>gibt die Schlüssel der INI_Datei für eine bestimmte Sektion als Array zurück</summary>
        public string[] INIGetKeys(String Section)
        {
            bool _SectionFound = false;
            char[] _pChar = new char[] { '=' };
            List<string> _EntrieS = new List<string>();
            if (!string.IsNullOrEmpty(_FileName) && File.Exists(_FileName))
            {
                try
                {
                    using (StreamReader sr = new StreamReader(_FileName))
                    {
                        string line;
                        while ((line = sr.ReadLine()) != null)
                        {
                            line = line.Trim();
                            if (line.StartsWith("[") && line.EndsWith("]"))
                            {
                                // The section match is exact and case-sensitive. Each matching
                                // header switches collection on again, so the keys of a repeated
                                // section are all returned.
                                if (line.Replace("[", "").Replace("]", "") == Section) _SectionFound = true; else _SectionFound = false;
                            }
                            else if (_SectionFound && !line.StartsWith(";") && line.Trim() != "")
                            {
                                // The key is the text before the first '=', untrimmed, so "a = 1"
                                // gives "a ". A line without '=' is returned whole.
                                _EntrieS.Add(line.Split(_pChar)[0]);
                            }
                        }
                        return _EntrieS.ToArray();
                    }
                }
                catch (Exception _e)
                {
                    MessageBox.Show("Datei konnte nicht gelesen werden!" + "\r" + "Fehler: " + _e.Message, "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }
            }
            else
            {
                MessageBox.Show("INI-Datei nicht gefunden!", "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
        }

        /// <summary>gibt den Wert eines bestimmten Schlüssels in einer bestimmten Sektion als string</summary>
        public string INIReadKey(String Section, String Key)
        {
            int _i = 0;
            bool _SectionFound = false;
            char[] _pChar = new char[] { '=' };

            List<string> _SecStr = new List<string>();
            List<Array> _KeyVarArrayAll = new List<Array>();
            List<Array> _KeyVarArrayList = new List<Array>();
            if (!string.IsNullOrEmpty(_FileName) && File.Exists(_FileName))
            {
                try
                {
                    using (StreamReader sr = new StreamReader(_FileName))
                    {
                        string line;
                        while ((line = sr.ReadLine()) != null)
                        {

                            line = line.Trim();

                            if (line.StartsWith("[") && line.EndsWith("]"))
                            {
                                // _SectionFound switches on for every header equal to Section and
                                // off for any other, and _KeyVarArrayAll is never cleared. Lines
                                // from repeated blocks of the same section are therefore all
                                // searched, earliest first.
                                if (line.Replace("[", "").Replace("]", "") == Section) _SectionFound = true; else _SectionFound = false;

                                _SecStr.Add(line.Replace("[", "").Replace("]", ""));
                                if (_i > 0)
                                {
                                    _KeyVarArrayList.Add(_KeyVarArrayAll.ToArray());

                                }
                                _i++;

                            }
                            else if (_SectionFound && !line.StartsWith(";"))
                            {
                                // The limit of 2 splits only at the first '='.
                                _KeyVarArrayAll.Add(line.Split(_pChar, 2));
                            }


                        }
                    }

                    if (_KeyVarArrayAll.Count > 0)
                    {
                        foreach (string[] _a in _KeyVarArrayAll)
                        {
                            // ToUpper makes the comparison ignore case but not surrounding blanks:
                            // the line "Key = v" is found only under "key " and yields " v".
                            if (_a[0].ToUpper() == Key.ToUpper())
                            {
                                // Returns all text after the first '=', so a value may contain '='.
                                return _a[1];
                            }
                        }
                    }
                    // An empty string means the file was read but the key was not found; null,
                    // below, means the file was missing or unreadable.
                    return "";
                }
                catch (Exception _e)
                {
                    MessageBox.Show("Datei konnte nicht gelesen werden!" + "\r" + "Fehler: " + _e.Message, "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }
            }
            else
            {
                MessageBox.Show("INI-Datei nicht gefunden!", "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
        }

        /// <summary>gibt den Wert eines bestimmten Schlüssels in einer bestimmten Sektion als string</summary>
        public string INIReadKeyALT(String Section, String Key)
        {

            // This runs before the file check, so a null or empty CommentSeparator throws even
            // when the file is missing.
            char[] _pChar = new char[] { Convert.ToChar(_CommentSeparator.Substring(0, 1)) };

            if (!string.IsNullOrEmpty(_FileName) && File.Exists(_FileName))
            {
                // An empty Section or Key returns null without a message, unlike the missing-file
                // case.
                if ((!Section.Equals("")) && (!Key.Equals("")))
                {
                    System.Text.StringBuilder _strTemp = new System.Text.StringBuilder(255);
                    // The value is read into a 255-character buffer, so longer values are cut off;
                    // a missing key yields the empty default.
                    GetPrivateProfileString(Section, Key, "", _strTemp, _strTemp.Capacity, _FileName);
                    _strTemp.ToString();
                    // Everything from the first delimiter on is dropped: with separator ";" the
                    // stored value "42 ;note" comes back as "42 ".
                    return _strTemp.ToString().Split(_pChar)[0];
                }
                else
                {
                    return null;
                }
            }
            else
            {
                MessageBox.Show("INI-Datei nicht gefunden!", "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
        }

        /// <summary>schreibt einen Schlüsselwert in einer bestimmten Sektion in die INI-Datei</summary>
        public void INIWriteKey(String Section, String Key, String Val)
        {
            char[] _pChar = new char[] { Convert.ToChar(_CommentSeparator.Substring(0, 1)) };
            // A missing file is first created with one header line: CommentSeparator followed by
            // the current short date, " -- " and the short time. That line therefore begins with
            // the comment delimiter.
            if (!string.IsNullOrEmpty(_FileName) && !File.Exists(_FileName))
            {
                StreamWriter _sw = new StreamWriter(_FileName);
                _sw.WriteLine(_CommentSeparator + DateTime.Now.ToShortDateString() + " -- " + DateTime.Now.ToShortTimeString());
                _sw.Close();
                _sw.Dispose();
            }

            // Checked again after the creation step, so the not-found message below is reached
            // only when FileName is empty.
            if (!string.IsNullOrEmpty(_FileName) && File.Exists(_FileName))
            {
                if ((!Section.Equals("")) && (!Key.Equals("")))
                {
                    System.Text.StringBuilder _strTemp = new System.Text.StringBuilder(255);
                    WritePrivateProfileString(Section, Key, Val, _FileName);
                }
                else
                {
                    MessageBox.Show("Parameter sind unvollständig!", "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            else
            {
                MessageBox.Show("INI-Datei nicht gefunden!", "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
        }
        #endregion
    }
}
