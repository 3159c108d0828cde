/*
 * Appends text lines to a log file and an error file in a fixed folder. Each file is opened on
 * first use and kept open in static fields until closeLogWriter or closeErrorWriter runs. Failures
 * while logging go to the error file. Failures while writing the error file are queued and written
 * ahead of the next error that can be written. logFunctionStart and logFunctionEnd build German
 * sentences about a call, with values rendered by getString and the name taken from
 * getMethodFullName.
 */
namespace DBModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using System.Collections;
    using System.Diagnostics;
    using System.Windows.Forms;

    /// <summary>
    /// Klasse um Bearbeitungen auf der DB zu Loggen.
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// Pfad des Ordners, in dem die Log-Dateien liegen.
        /// </summary>
        private static string _progPath = null;

        /// <summary>
        /// Pfad der Log-Datei.
        /// </summary>
        private static string _logPath = "licenses.log";

        /// <summary>
        /// Pfad der Fehler-Datei.
        /// </summary>
        private static string _errorPath = "licenses.error";

        /// <summary>
        /// Null until the first writeLog; initWriter sets it together with _logFile, and close sets
        /// both back to null so the next write reopens the file.
        /// </summary>
        private static StreamWriter _logWriter = null;

        private static FileStream _logFile = null;

        private static StreamWriter _errorWriter = null;

        private static FileStream _errorFile = null;

        /// <summary>
        /// Liste von Fehlern, die versucht wurden ab Datei zu schreiben, bei Fehler beim Schreiben.
        /// </summary>
        private static List<Exception> _tempErrorList = new List<Exception>();

        /// <summary>
        /// Methode um einen Fehler voröbergehend zu speichern, bis das Schreiben gelingt.
        /// </summary>
        /// <param name="_exp">Zu speichernder Fehler.</param>
        private static void addErrorTemporarily(Exception _exp)
        {
            _tempErrorList.Add(_exp);
        }

        /// <summary>
        /// The pair is passed by ref so the static fields behind it are assigned here. Append mode
        /// keeps earlier entries, and FileShare.Read lets other readers open the file while it
        /// stays open. Example: "licenses.log" becomes C:\codlogs\licenses.log.
        /// </summary>
        private static void initWriter(ref StreamWriter _writer, ref FileStream _file, string _path)
        {
            if (_progPath == null)
            {
                _progPath = @"C:\codlogs";
            }

            _path = Path.Combine(_progPath, _path);

            _file = File.Open(_path, FileMode.Append, FileAccess.Write, FileShare.Read);
            _writer = new StreamWriter(_file);
        }

        private static void initErrorWriter()
        {
            initWriter(ref _errorWriter, ref _errorFile, _errorPath);
        }

        /// <summary>
        /// Methode um den Log-Schreiber und die Log-Datei zu initialisieren.
        /// </summary>
        private static void initLogWriter()
        {
            initWriter(ref _logWriter, ref _logFile, _logPath);
        }

        /// <summary>
        /// Flushes and releases the writer before its stream, then sets both refs to null so the
        /// pair counts as closed; an exception along the way is passed to writeError.
        /// </summary>
        private static void close(ref StreamWriter _writer, ref FileStream _fs)
        {
            try
            {
                if (_writer != null)
                {
                    _writer.Flush();
                    _writer.Close();
                    _writer.Dispose();
                    _writer = null;
                }

                if (_fs != null)
                {
                    _fs.Close();
                    _fs.Dispose();
                    _fs = null;
                }
            }
            catch (Exception _exp)
            {
                writeError(_exp);
            }
        }

        private static void write(StreamWriter _writer, string _s, bool _writeDate)
        {
            // Without a date the line still starts with the separating space, e.g. " message";
            // each line is flushed at once so it reaches the file without waiting for close.
            string _toWrite = _writeDate ? DateTime.Now.ToString() : "";
            _toWrite += " " + _s;

            _writer.WriteLine(_toWrite);
            _writer.Flush();
        }

        private static void writeTempErrors()
        {
            if (_tempErrorList.Count == 0)
                return;

            // The list is swapped for an empty one before writing, because writeError calls back
            // into this method. It then finds the list empty instead of looping, and any entry
            // that fails again lands in the new list.
            List<Exception> errors = _tempErrorList;
            _tempErrorList = new List<Exception>();

            foreach (Exception exp in errors)
                writeError(exp);
        }

        /// <summary>
        /// Methode um eine Zeichenkette aus einem Objekt zurückzugeben.
        /// </summary>
        private static string getString(object _obj)
        {
            // Dictionary<,> becomes [key=>value|...]. Arrays, and single-argument generic types
            // that implement their IList<T>, become [a|b|...]. Each element is rendered
            // recursively, and anything else uses ToString. Example: a List<int> holding 1 and 2
            // gives "[1|2|]". A Dictionary<string,int> mapping "a" to 1 gives "[a=>1|]". Null at
            // any depth becomes "Null".
            if (_obj == null)
                return "Null";

            //fastes way - method should be called with it's inner elements!
            Type objType = _obj.GetType();
            if (objType.IsGenericType)
            {
                Type[] genericTypes = objType.GetGenericArguments();

                if (objType.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                {
                    string _d = "[";

                    IDictionary dictObj = (IDictionary)_obj;
                    ICollection keys = dictObj.Keys;
                    foreach (object key in keys)
                    {
                        _d += getString(key) + "=>" + getString(dictObj[key]) + "|";
                    }

                    _d += "]";
                    return _d;
                }
                else if (genericTypes.Length == 1)
                {
                    Type listType = typeof(IList<>).MakeGenericType(genericTypes);
                    if (listType.IsAssignableFrom(objType))
                    {
                        string _l = "[";
                        foreach (object elem in (System.Collections.IEnumerable)_obj)
                            _l += getString(elem) + "|";
                        _l += "]";
                        return _l;
                    }
                }
            }
            else if (objType.IsArray)
            {
                // A multi-dimensional array is walked element by element by foreach, so its rows
                // come out as one flat bracket list.
                Array _array = _obj as Array;

                string _a = "[";
                foreach (object elem in _array)
                    _a += getString(elem) + "|";

                _a += "]";
                return _a;
            }

            return _obj.ToString();
        }

        /// <summary>
        /// Methode um den Fehler-Schreiber zu schließen.
        /// </summary>
        public static void closeErrorWriter()
        {
            close(ref _errorWriter, ref _errorFile);
        }

        /// <summary>
        /// Methode um den Log-Schreiber zu schließen.
        /// </summary>
        public static void closeLogWriter()
        {
            close(ref _logWriter, ref _logFile);
        }

        /// <summary>
        /// Methode um einen Eintrag in die Log-Datei zu schreiben.
        /// </summary>
        /// <param name="_s">Zu schreibender Inhalt.</param>
        public static void writeLog(string _s)
        {
            // Opens the log file on the first call; any exception, including an unreachable
            // folder, goes to the error file instead of the caller.
            try
            {
                if (_logWriter == null)
                    initLogWriter();

                write(_logWriter, _s, true);
            }
            catch (Exception _exp)
            {
                writeError(_exp);
            }
        }

        /// <summary>
        /// Methode um einen Fehlereintrag in die Fehler-Datei zu schreiben.
        /// </summary>
        /// <param name="_s">Schreibender Fehlertext.</param>
        public static void writeError(string _s)
        {
            try
            {
                if (_errorWriter == null)
                    initErrorWriter();

                // Errors queued from earlier failed writes go out before the new entry, which
                // keeps them in the order they happened.
                writeTempErrors();

                write(_errorWriter, _s, true);
            }
            catch (Exception _exp)
            {
                addErrorTemporarily(_exp);
            }
        }

        /// <summary>
        /// Methode um einen Fehlereintrag in die Fehler-Datei zu schreiben.
        /// </summary>
        /// <param name="_exp">Schreibender Exception.</param>
        public static void writeError(Exception _exp)
        {
            // Writes the stack trace on a dated line and the message on an undated one, then
            // follows InnerException recursively. Example: an exception with one inner exception
            // yields two trace/message pairs followed by the "inner exception is null!" line from
            // the string overload.
            try
            {
                if (_errorWriter == null)
                    initErrorWriter();

                writeTempErrors();

                write(_errorWriter, _exp.StackTrace, true);
                write(_errorWriter, _exp.Message, false);

                if (_exp.InnerException != null)
                {
                    writeError(_exp.InnerException);
                }
                else
                    writeError("inner exception is null!");
            }
            catch (Exception _e)
            {
                // An exception here, including from the nested calls, is queued instead of thrown
                // to the caller.
                addErrorTemporarily(_e);
            }
        }

        /// <summary>
        /// For two arguments this builds "Die Funktion 'f' wird mit den parametern 'a', '1'
        /// gestartet.". A null or empty _params gives "Die Funktion 'f' wird  gestartet.". An
        /// argument whose rendering throws is left out of the text and reported to the error file.
        /// </summary>
        public static void logFunctionStart(string _funcName, params object[] _params)
        {
            string _s = "Die Funktion '" + _funcName + "' wird ";

            if (_params != null && _params.Length > 0)
            {
                if (_params.Length == 1)
                    _s += "mit dem Parameter ";
                else
                    _s += "mit den parametern ";

                foreach (var _p in _params)
                {
                    if (_p == null)
                    {
                        _s += " 'null', ";
                    }
                    else
                    {
                        try
                        {
                            _s += "'" + getString(_p) + "', ";
                        }
                        catch (Exception _exp)
                        {
                            writeError(_exp);
                        }
                    }
                }

                // Cuts the ", " that follows the last argument that was appended.
                _s = _s.Substring(0, _s.Length - 2);
            }

            _s += " gestartet.";

            writeLog(_s);
        }

        /// <summary>
        /// Same sentence form for the end of a call; a return value of true gives "... wird mit dem
        /// Rückgabewert 'True'  beendet.".
        /// </summary>
        public static void logFunctionEnd(string _funcName, object _ret)
        {
            string _s = "Die Funktion '" + _funcName + "' wird ";

            _s += "mit dem Rückgabewert ";
            if (_ret == null)
            {
                _s += "'null' ";
            }
            else
            {
                try
                {
                    _s += "'" + getString(_ret) + "' ";
                }
                catch (Exception _exp)
                {
                    writeError(_exp);
                }
            }

            _s += " beendet.";

            writeLog(_s);
        }

        /// <summary>
        /// Frame 0 of the new StackTrace is this method, so the default frame 1 names its caller,
        /// e.g. "User.update" when called from User.update. If ReflectedType cannot be read, the
        /// error is logged and the result starts with just ".".
        /// </summary>
        public static string getMethodFullName(int _frameNnumber = 1)
        {
            StackTrace _trace = new StackTrace();

            System.Reflection.MethodBase _method = _trace.GetFrame(_frameNnumber).GetMethod();
            string _call = _method.Name;

            string _parentClass = "";
            try
            {
                _parentClass = _method.ReflectedType.Name;
            }
            catch (Exception _exp)
            {
                writeError(_exp);
            }

            return _parentClass + "." + _call;
        }

        /// <summary>
        /// Methode um den Log-Pfad zurückzugeben.
        /// </summary>
        public static string getLogWriterPath()
        {
            // Falls back to the same folder initWriter uses, so the path is right even before any
            // file has been opened.
            return Path.Combine(_progPath ?? @"C:\codlogs", _logPath);
        }

        /// <summary>
        /// Methode um den Fehler-Pfad zurückzugeben. 
        /// </summary>
        public static string getErrorWriterPath()
        {
            return Path.Combine(_progPath ?? @"C:\codlogs", _errorPath);
        }

    }
}
