/*
 * Reads and writes INI-style text files at the path held in FileName. The reading methods
 * INIGetAll, INIGetSections, INIGetKeys and INIReadKey each open the file anew with a
 * StreamReader, trim every line, treat a line wrapped in '[' and ']' as a section header and split
 * the other lines on '='. INIGetAll(bool) is built on the other three, so it rereads the file once
 * for the section list, once per section for its keys and once per key for its value.
 * INIReadKeyALT and INIWriteKey go through the Windows profile functions in kernel32 instead, and
 * both take the first character of CommentSeparator, so that property must be set first. A missing
 * file or a read error is shown in a warning MessageBox and signalled by a null return.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;

namespace csExtensions
{
    /// <summary>
    /// Create a New INI file to store or load data
    /// </summary>
    public class INI
    {
        #region DLL IMPORTS
        /// <summary>
        /// Win32 profile function used only by INIWriteKey; it adds or replaces the key inside the
        /// named section of the file and creates the section when it is absent.
        /// </summary>
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        /// <summary>
        /// Win32 profile function used only by INIReadKeyALT; it copies the key's value, or the
        /// given default, into the buffer, cut to the given size.
        /// </summary>
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key,string def, StringBuilder retVal,int size, string filePath);
        #endregion

        #region FIELDS
        /// <summary>
        /// Path checked at the start of every method, so a null or empty path makes each method
        /// show the not-found warning.
        /// </summary>
        private string _FileName;
        /// <summary>
        /// Only INIReadKeyALT and INIWriteKey read this, and both call Substring(0,1) on it, so it
        /// needs at least one character before those calls or they throw. INIWriteKey also puts the
        /// whole string in front of the timestamp line of a new file.
        /// </summary>
        private string _CommentSeparator;
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Separator for comments in INI-File (
        /// 1-Character <example>;</example> or 2-Characters <example>--</example>
        /// or 3-Characters <example>//~</example>
        /// </summary>
        public string CommentSeparator
        {
            get { return _CommentSeparator; }
            set { _CommentSeparator = value; }
        }
        /// <summary>
        /// FileName for INI-File (with path)
        /// </summary>
        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }
        #endregion

        #region INI R/W
        #region Processing of EPLAN P8 (special procedure)
        /// <summary>
        /// Builds a map from section name to a map of key name to value. Dictionary.Add needs
        /// unique names, so a section name repeated in the file, or a key repeated within one
        /// section, throws here.
        /// </summary>
        public Dictionary<string,Dictionary<string,string>> INIGetAll(bool AsDictionary)
        {
            Dictionary<string, Dictionary<string, string>> retval = new Dictionary<string, Dictionary<string, string>>();
            Dictionary<string, string> vals;

            // Null means the file was missing or unreadable; the warning was already shown and an
            // empty map is returned.
            string[] sections = INIGetSections();
            if (sections == null)
            {
                return retval;
            }
            foreach (string section in sections)
            {
                vals = new Dictionary<string, string>();
                foreach (string key in INIGetKeys(section))
                {
                    // INIReadKey compares key names without regard to case and returns the value
                    // of the first matching line.
                    vals.Add(key, INIReadKey(section,key));
                }
                retval.Add(section,vals);
            }
            return retval;
        }
        /// <summary>
        /// Grabs all strings in an INI file separated by the values into an array
        /// </summary>
        /// <returns>Returns an Array System.Array where Array[0][x]</returns>
        public Array INIGetAll()
        {
            #region DEFINITIONS
            // Counts the headers seen so far; the lines gathered for a section are stored only
            // when the next header arrives, so anything before the first header is cleared and
            // never stored.
            int count = 0;
            char[] charSeparators = new char[] {'='};
            string tempLine;
            System.IO.StreamReader file;
            List<string> SectionList = new List<string>();
            List<Array> objSubKeyList = new List<Array>();
            List<Array> objKeyList = new List<Array>();
            #endregion

            if (!string.IsNullOrEmpty(_FileName) && File.Exists(_FileName))
            {
                try
                {
                    using (file = new System.IO.StreamReader(_FileName))
                    {
                        while ((tempLine = file.ReadLine()) != null)
                        {
                            tempLine = tempLine.Trim();
                            if (tempLine.StartsWith("[") && tempLine.EndsWith("]"))
                            {
                                // Replace removes every bracket in the line, not only the outer
                                // pair, so "[a[b]]" becomes "ab".
                                SectionList.Add(tempLine.Replace("[", "").Replace("]", ""));
                                if (count > 0)
                                {
                                    objKeyList.Add(objSubKeyList.ToArray());
                                }
                                objSubKeyList.Clear();
                                count++;
                            }
                            else
                            {
                                // Every other line is kept, including blank lines and comments,
                                // and is split on every '=', so "a=b=c" gives three parts and a
                                // blank line gives one empty part.
                                objSubKeyList.Add(tempLine.Split(charSeparators));
                            }
                        }
                    }

                    // Stores the lines of the last section, which no following header flushed. For
                    // "[A] x=1 [B] y=2" the lists end as {A,B} and {[[x,1]],[[y,2]]}, aligned by
                    // index.
                    objKeyList.Add(objSubKeyList.ToArray());
                    // Result shape: retval[0][0] is the string[] of section names and retval[0][1]
                    // is an Array[] whose entries are the split lines of each section.
                    Array[][] retval = new Array[1][];
                    retval[0] = new Array[2];
                    retval[0][0] = SectionList.ToArray();
                    retval[0][1] = objKeyList.ToArray();
                    return retval;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Datei konnte nicht gelesen werden!\rFehler: " + ex.Message, "Werkzeugkasten", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }
            }
            else
            {
                MessageBox.Show("INI-Datei nicht gefunden!", "Werkzeugkasten", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
        }
        /// <summary>
        /// Gets all Sections in an INI File
        /// </summary>
        /// <returns>An one dimensional Array</returns>
        public string[] INIGetSections()
        {
            #region DEFINITIONS
            string tempLine;
            System.IO.StreamReader file;
            List<string> SectionList = new List<string>();
            #endregion

            if (!string.IsNullOrEmpty(_FileName) && File.Exists(_FileName))
            {
                try
                {
                    using (file = new System.IO.StreamReader(_FileName))
                    {
                        while ((tempLine = file.ReadLine()) != null)
                        {
                            tempLine = tempLine.Trim();
                            if (tempLine.StartsWith("[") && tempLine.EndsWith("]"))
                            {
                                SectionList.Add(tempLine.Replace("[", "").Replace("]", ""));
                            }
                        }
                        return SectionList.ToArray();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Datei konnte nicht gelesen werden!\rFehler: " + ex.Message, "Werkzeugkasten", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }
            }
            else
            {
                MessageBox.Show("INI-Datei nicht gefunden!", "Werkzeugkasten", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
        }
        /// <summary>
        /// Gets all Keys in a Section in an INI File
        /// </summary>
        /// <param name="Section">Name as string of INI Section</param>
        /// <returns>An Array of key names as strings</returns>
        public string[] INIGetKeys(string Section)
        {
            #region DEFINITIONS
            // True while the lines being read belong to the requested section; the comparison is
            // exact and case-sensitive, and a section that appears twice contributes keys from
            // both places.
            bool rs = false;
            char[] charSeparators = new char[] {'='};
            string tempLine;
            System.IO.StreamReader file;
            List<string> KeyList = new List<string>();
            #endregion

            if (!string.IsNullOrEmpty(_FileName) && File.Exists(_FileName))
            {
                try
                {
                    using (file = new System.IO.StreamReader(_FileName))
                    {
                        while ((tempLine = file.ReadLine()) != null)
                        {
                            tempLine = tempLine.Trim();
                            if (tempLine.StartsWith("[") && tempLine.EndsWith("]"))
                            {
                                if(tempLine.Replace("[", "").Replace("]", "") == Section)
                                {
                                    rs = true;
                                }
                                else
                                {
                                    rs = false;
                                }
                            }
                            else if (rs && !(tempLine.StartsWith(";")) && tempLine.Trim() != "")
                            {
                                // The key is the text before the first '='; a line without '='
                                // yields the whole line as the key.
                                KeyList.Add(tempLine.Split(charSeparators)[0]);
                            }
                        }

                        return KeyList.ToArray();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Datei konnte nicht gelesen werden!\rFehler: " + ex.Message, "Werkzeugkasten", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }
            }
            else
            {
                MessageBox.Show("INI-Datei nicht gefunden!", "Werkzeugkasten", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
        }
        /// <summary>
        /// Gets the Value for a Key in a Section on an INI File
        /// </summary>
        /// <param name="Section">Section Name as string</param>
        /// <param name="Key">Key Name as string</param>
        /// <returns>String of the value for the key</returns>
        public string INIReadKey(string Section, string Key)
        {
            #region DEFINITIONS
            int count = 0;
            // Same section tracking as in INIGetKeys: exact, case-sensitive match on the header
            // text without brackets.
            bool rs = false;
            char[] charSeparators = new char[] { '=' };
            string tempLine;
            System.IO.StreamReader file;
            List<string> SectionList = new List<string>();
            List<Array> objSubKeyList = new List<Array>();              // All Keys in the Section
            List<Array> objKeyList = new List<Array>();                 // All Sections with Keys
            #endregion

            if (!string.IsNullOrEmpty(_FileName) && File.Exists(_FileName))
            {
                try
                {
                    using (file = new System.IO.StreamReader(_FileName))
                    {
                        while ((tempLine = file.ReadLine()) != null)
                        {
                            tempLine = tempLine.Trim();
                            if (tempLine.StartsWith("[") && tempLine.EndsWith("]"))
                            {
                                if (tempLine.Replace("[", "").Replace("]", "") == Section)
                                {
                                    rs = true;
                                }
                                else
                                {
                                    rs = false;
                                }
                                SectionList.Add(tempLine.Replace("[", "").Replace("]", ""));
                                if (count > 0)
                                {
                                    objKeyList.Add(objSubKeyList.ToArray());
                                }
                                count++;
                            }
                            else if (rs && !(tempLine.StartsWith(";")))
                            {
                                // Splitting into at most two parts keeps any further '=' in the
                                // value, so "path=a=b" gives key "path" and value "a=b".
                                objSubKeyList.Add(tempLine.Split(charSeparators, 2));
                            }
                        }
                    }
                    if (objSubKeyList.Count > 0)
                    {
                        foreach (string[] keyLine in objSubKeyList)
                        {
                            // Keys match without regard to case via ToUpper, and the first
                            // matching line in file order wins.
                            if (keyLine[0].ToUpper() == Key.ToUpper())
                            {
                                return keyLine[1];
                            }
                        }
                    }
                    // An empty string means the section or key was not found, which keeps it
                    // distinct from null, the return for a missing file or a read error.
                    return "";
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Datei konnte nicht gelesen werden!\rFehler: " + ex.Message, "Werkzeugkasten", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }
            }
            else
            {
                MessageBox.Show("INI-Datei nicht gefunden!", "Werkzeugkasten", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
        }
        #endregion

        #region Processing old P5/P7
        /// <summary>
        /// Read Data Value from the Ini File (old Version by P5/P7)
        /// </summary>
        public string INIReadKeyALT(string Section, string Key)
        {
            // The first character of CommentSeparator cuts an inline comment off the returned
            // value; with ";" a stored value "42;max" comes back as "42".
            char[] charSeparators = new char[] {Convert.ToChar(_CommentSeparator.Substring(0,1))};

            if (!string.IsNullOrEmpty(_FileName) && File.Exists(_FileName))
            {
                if (!Section.Equals("") && !Key.Equals(""))
                {
                    // The buffer holds 255 characters, which the profile function uses as its size
                    // limit, so longer values come back shortened.
                    StringBuilder str = new StringBuilder(255);
                    // The empty default makes a missing section or key return "" instead of null.
                    GetPrivateProfileString(Section, Key, "", str, str.Capacity, _FileName);
                    return str.ToString().Split(charSeparators)[0];
                }
                // An empty section or key returns null without showing a message.
                return null;
            }
            else
            {
                MessageBox.Show("INI-Datei nicht gefunden!", "Werkzeugkasten", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
        }
        /// <summary>
        /// Write Data to the INI File (old Version by P5/P7)
        /// </summary>
        public void INIWriteKey(string Section, string Key, string Val)
        {
            char[] charSeparators = new char[] { Convert.ToChar(_CommentSeparator.Substring(0, 1)) };

            // A new file is created first with one line made of CommentSeparator followed by the
            // local short date, " -- " and the short time.
            if (!string.IsNullOrEmpty(_FileName) && !File.Exists(_FileName))
            {
                StreamWriter sw = new StreamWriter(_FileName);
                sw.WriteLine(_CommentSeparator + DateTime.Now.ToShortDateString() + " -- " + DateTime.Now.ToShortTimeString());
                sw.Close();
                sw.Dispose();
            }
            if (!string.IsNullOrEmpty(_FileName) && File.Exists(_FileName))
            {
                if (!Section.Equals("") && !Key.Equals(""))
                {
                    // Its return value is not checked, so a failed write is not reported.
                    WritePrivateProfileString(Section, Key, Val, _FileName);
                }
                else
                {
                    // Nothing is written when the section or key is empty.
                    MessageBox.Show("Parameter sind unvollständig!", "Werkzeugkasten", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            else
            {
                // Reached when FileName is null or empty, since the file would otherwise have just
                // been created.
                MessageBox.Show("INI-Datei nicht gefunden!", "Werkzeugkasten", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        #endregion
        #endregion
    }
}
