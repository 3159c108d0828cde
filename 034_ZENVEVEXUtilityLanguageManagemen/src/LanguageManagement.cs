using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Win32;

namespace ZENVEVEX.Utility.LanguageManagement
{
    /// <summary>
    /// Programm für mehrsprachige Anwendungen.
    /// 
    /// BENUTZUNG IN 3 EINFACHEN SCHRITTEN:
    /// =========================================================
    /// Quellenverweis:
    ///     Programm muss das ZENVEVEX.Package 'LanguageConfig' enthalten.
    /// 
    /// Programminitialisierung: 
    ///     Erstelle LanguageManagement-Instanz. 
    ///     Rufe 'translateControls' für jedes 'Form'-object auf. 
    ///     Das wars!
    /// 
    /// Sprache programmatisch ändern: 
    ///     Rufe 'DefaultLang' Property-Setter des LanguageManagement-objekt auf. 
    ///     Rufe 'translateControls' um die Änderungen auf die Oberflächenelemente zu überspieln!
    ///     Eventuell muss die Form neu gezeichnet werden (refresh oder invalidate)!
    /// 
    /// VORHANDENE METHODEN (AUSZUG):
    /// =========================================================
    ///     translateControls   Übersetzung der Texte von Oberflächenelemente in der aktuellen Sprache
    ///                         empfohlener Aufruf mit dem übergeordnetem Form-Objekt
    ///     
    ///     showMessage         zeigt Messagebox mit Übersetzen der Texte in der aktuellen Sprache
    ///     showError           zeigt Messagebox für Exceptions mit Übersetzen der Texte in der aktuellen Sprach
    ///     
    ///     addLanguage         neue Sprache hinzufügen
    ///     updateLanguage      Sprache updaten
    ///     deleteLanguage      Sprache löschen
    ///     
    ///     addText             Text zur Übersetzung hinzufügen
    ///     updateText          übersetzbaren Text in existierende Sprache updaten
    ///     deleteText          Text aus allen vorhandenen Sprache löschen
    /// </summary>
    public class LanguageManagement
    {
        //Das wichtigste Program muss als 'erste' Sprache angelegt sein= Ursprungssprache
        private static string _baseLang = "DE";

        //defaultLang wird im Konstruktor initialisiert! 
        //aktuell als DefaultLang = 'aktuelle' Sprache gesetzt!
        private static string _defaultLang = null;

        /// <summary>
        /// The settings are read from HKEY_LOCAL_MACHINE\SOFTWARE\ZENVEVEX\LangConfig, using the
        /// values "installPath" and "Language".
        /// </summary>
        private static string RegMainSubKey = "SOFTWARE";
        private static string RegProgGroup = "ZENVEVEX";
        private static string RegProgName = "LangConfig";

        private translatorEntities _translator;
        public translatorEntities Translator
        {
            get
            {
                return _translator;
            }
        }

        public string BaseLang
        {
            get
            {
                return _baseLang;
            }
        }

        public string DefaultLang
        {
            get
            {
                return _defaultLang;
            }
            set
            {
                _defaultLang = value;
            }
        }

        /// <summary>
        /// Konstruktor setzt DefaultLang
        /// </summary>
        /// <param name="defaultLang"></param>
        public LanguageManagement(string defaultLang = null)
        {
            initDB();
            if (defaultLang == null)
            {
                // When the registry value "Language" is missing, GetValue returns null.
                // _defaultLang then stays null, and the lookups fall back to _baseLang.
                _defaultLang = getSelectedLanaguage();
            }
            else
            {
                // Language codes are compared upper-case, so "en" matches a stored "EN".
                defaultLang = defaultLang.ToUpper();
                if (!this.languageExists(defaultLang))
                {
                    string msg = "Die Sprache '{0}' wird nicht unterstützt!";
                    string[] parameters = { defaultLang };
                    showMessage(msg, parameters, _translator);
                    // An unsupported language falls back to the base language after the warning.
                    _defaultLang = _baseLang;
                }
                else
                {
                    _defaultLang = defaultLang;
                }
            }
        }

        private void initDB()
        {
            //Datenbank befindet sich normalerweise im Installation-Folder
            string connection = @"metadata=res://*/ADONet.Translator.csdl|
            res://*/ADONet.Translator.ssdl|
            res://*/ADONet.Translator.msl;
            provider=System.Data.SqlServerCe.3.5;
            provider connection string=""data source=PROGPATH\db\translator.sdf""";

            string basePath = getTranslatorDBPath();
            //bei der Suche nach der Translator.sdf prüfen ob diese im gleichen Pfad wie die Anwendung liegt
            if (string.IsNullOrEmpty(basePath))
            {
                // When the registry gives no path, the database is looked for in the "db" folder
                // next to this assembly.
                basePath = System.IO.Path.GetDirectoryName((Assembly.GetExecutingAssembly().Location));
            }
            // PROGPATH is a placeholder in the connection string and is replaced by the folder
            // found above.
            connection = connection.Replace("PROGPATH", basePath);
            _translator = new translatorEntities(connection);
        }

        private string getTranslatorDBPath()
        {
            string path = "";
            try
            {
                RegistryKey regSubkey = this.getRegKey();
                if (regSubkey != null)
                {
                    path = ((string)(regSubkey.GetValue("installPath")));
                }
            }
            catch (Exception exp)
            {
                // A failed registry read is only reported, and the empty path then leads to the
                // assembly folder.
                string msg = "Registry-Eintrag '" + getRegValuePath("installPath") + "' kann nicht gelesen werden! Das Program kann den Pfad zur Translator-Datenbank nicht finden!";
                MessageBox.Show("Fehler : " + msg + "\n" + exp.Message);
            }
            return path;
        }

        private string getSelectedLanaguage()
        {
            string defaultLang = "DE";
            try
            {
                RegistryKey regSubkey = this.getRegKey();
                if (regSubkey != null)
                {
                    // A value written in lower case would not match the upper-case codes that the
                    // lookups compare against.
                    defaultLang = ((string)(regSubkey.GetValue("Language")));
                }
            }
            catch (Exception exp)
            {
                string msg = "Registry-Eintrag '" + getRegValuePath("Language") + "' kann nicht gelesen werden!";
                MessageBox.Show("Fehler : " + msg + "\n" + exp.Message);
            }
            return defaultLang;
        }

        private RegistryKey getRegKey()
        {
            RegistryKey regMain = null;
            RegistryKey regSubkey = null;
            RegistryKey regSubSubkey = null;
            RegistryKey regSubSubkey_prog = null;

            // Every level is opened read-only. The result is null when any key along the path is
            // missing.
            regMain = Registry.LocalMachine;
            if (regMain != null)
            {
                regSubkey = regMain.OpenSubKey(RegMainSubKey);
            }

            if (regSubkey != null)
            {
                regSubSubkey = regSubkey.OpenSubKey(RegProgGroup);
            }
            if (regSubSubkey != null)
            {
                regSubSubkey_prog = regSubSubkey.OpenSubKey(RegProgName);
            }

            return regSubSubkey_prog;
        }

        private string getRegProgPath()
        {
            return RegMainSubKey + "/" + RegProgGroup + "/" + RegProgName;
        }

        private string getRegValuePath(string _valueName)
        {
            return getRegProgPath() + " -> " + _valueName;
        }

        /// <summary>
        /// Datenbank-Instanz 
        /// </summary>
        public void disposeTranslator()
        {
            // After this call the instance cannot run any more lookups, because they all use
            // _translator.
            if (_translator != null)
            {
                _translator.Dispose();
            }
        }

        public void showMessage(string msg, string[] parameters = null)
        {
            showMessage(msg, parameters, _translator, DefaultLang);
        }

        public void showError(Exception exp, string msg)
        {
            showError(exp, msg, _translator, DefaultLang);
        }

        public static void showMessage(string msg, string[] parameters, translatorEntities trEn, string lang = null)
        {
            // isErrorMessage is true here, so a message key missing from the database comes back
            // as the key itself. Without it, getTranslation would call showMessage again, which
            // would call getTranslation again, with no end.
            string trans = getTranslation(msg, trEn, true, lang, false, true);
            // The translated text is the format string, so every translation has to keep the same
            // {0}, {1} placeholders as the key. Otherwise string.Format fails or drops arguments.
            string msgT = (parameters == null ? trans : string.Format(trans, parameters));
            string title = getTranslation("Warnung", trEn, true, lang, false, true);
            MessageBox.Show(msgT, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static void showError(Exception exp, string msg, translatorEntities trEn, string lang = null)
        {
            string trans = getTranslation(msg, trEn, false, lang, false, true);
            string title = getTranslation("Fehler", trEn, false, lang, false, true);
            MessageBox.Show(trans, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        //Übersetzen hinzufügen
        public bool addText(string key, Dictionary<string, string> translations)
        {
            return addText(key, translations, _translator);
        }

        private static bool addText(string key, Dictionary<string, string> translations, translatorEntities trEn)
        {
            // Every language except the base one gets its own row with the key in DE. The
            // base-language text is the key itself, so no row is written for it.
            foreach (language l in trEn.languages)
            {
                string _lang = l.Lang;
                if (_lang != _baseLang)
                {
                    //wenn für key/lang noch nicht vorhanden wird der text eingefügt
                    //ansonsten wird eine Fehlermeldung angezeigt
                    string text = "";
                    // A language missing from the dictionary still gets a row, with an empty
                    // value.
                    if (translations.ContainsKey(_lang))
                    {
                        text = translations[_lang];
                    }
                    try
                    {
                        // When no row matches, Single throws InvalidOperationException, and the
                        // first catch treats that as "not there yet" and inserts.
                        var x = (from t in trEn.translations
                                 where t.DE == key && t.lang == _lang
                                 select t).Single();
                        string msg = "'{0}' wurde bereits in '{1}' übersetzt!";
                        string[] parameters = { key, _lang };
                        showMessage(msg, parameters, trEn);
                        // The method returns at the first language that already has the key. Rows
                        // for languages visited earlier were already saved one by one and stay in
                        // place.
                        return false;
                    }
                    catch (InvalidOperationException)
                    {
                        //Kein objekt gefunden >> einfügen
                        try
                        {
                            translation obj = new translation();
                            obj.DE = key;
                            obj.lang = _lang;
                            obj.value = text;

                            trEn.translations.AddObject(obj);
                            // Each row is saved at once, so a later failure does not undo earlier
                            // inserts.
                            trEn.SaveChanges();
                        }
                        catch (Exception exp)
                        {
                            showError(exp, exp.Message, trEn);
                            return false;
                        }
                    }
                    catch (Exception exp)
                    {
                        //ein anderer Fehler ist aufgetreten
                        showError(exp, exp.Message, trEn);
                        return false;
                    }
                }
            }
            //Alles OK
            return true;
        }

        //Übersetzung updaten
        public bool updateText(string key, Dictionary<string, string> translations)
        {
            // Only languages present in the dictionary are changed; all other rows are left as
            // they are.
            foreach (language l in _translator.languages)
            {
                string _lang = l.Lang;
                if (_lang != _baseLang)
                {
                    //wenn für key/lang schon Einträge existieren, werden diese upgedatet
                    //ansonsten wird eine Fehlermeldung angezeigt
                    if (translations.ContainsKey(_lang))
                    {
                        string text = text = translations[_lang];
                        try
                        {
                            translation trans  = (from t in _translator.translations
                                        where t.DE == key && t.lang == _lang
                                        select t).Single();
                            trans.value = text;
                        }
                        catch (InvalidOperationException)
                        {
                            // A missing row is only reported, and the loop goes on with the next
                            // language.
                            string msg = "'{0}' wurde nicht in '{1}' übersetzt!";
                            string[] parameters = { key, _lang };
                            showMessage(msg, parameters, _translator);
                        }
                        catch (Exception exp)
                        {
                            showError(exp, exp.Message, _translator);
                            return false;
                        }
                    }
                }
            }
            //Änderung speichern - Fehlermeldung anezigen falls diese fehlschlagen!
            _translator.SaveChanges();
            return true;
        }

        //Übersetzung löschen
        public bool deleteText(string key)
        {
            foreach (language l in _translator.languages)
            {
                string _lang = l.Lang;
                if (_lang != _baseLang)
                {
                    try
                    {
                        translation trans = (from t in _translator.translations
                                             where t.DE == key && t.lang == _lang
                                             select t).Single();
                        _translator.translations.DeleteObject(trans);
                    }
                    catch (InvalidOperationException)
                    {
                        // A language without a row for this key is reported and skipped; the other
                        // rows are still deleted.
                        string msg = "'{0}' wurde nicht in '{1}' übersetzt!";
                        string[] parameters = { key, _lang };
                        showMessage(msg, parameters, _translator);
                    }
                    catch (Exception exp)
                    {
                        showError(exp, exp.Message, _translator);
                        return false;
                    }
                }
            }
            //Änderung speichern - Fehlermeldung anezigen falls diese fehlschlagen!
            _translator.SaveChanges();
            return true;
        }

        /// <summary>
        /// Übersetzung eines Textes in bestimmte Sprache
        /// </summary>
        /// <param name="key">zu übersetzender Text</param>
        /// <param name="insertIfNew">wenn zu übersetzender Text nicht in Datenbank vorhanden ist soll dieser eingefügt werden</param>
        /// <param name="lang">gewünschte Sprache (wenn nicht angegeben wird DefaultLang genommen)</param>
        /// <param name="returnEmpty">zeigt an ob die Rückgabe leer sein darf oder immer gefüllt sein muss</param>
        /// <returns></returns>
        public string getTranslation(string key, bool insertIfNew = false, string lang = null, bool returnEmpty = false)
        {
            /*
             Programmablauf getTranslation:
             if lang wurde nicht übergeben -> nehme als lang _defaultLang
            
             wenn key in translations nicht existiert:
                - wenn 'insertIfNew' ==> füge key in alle Sprachen ein
                - wenn 'insertIfNew' == false ==> Fehler!
            
             wenn lang nicht in table 'language' existiert ==> Fehler!
            
             wenn Translation-Eintrag 'value' in tranlations noch nicht existiert
                returnEmpty==true:  leeren Text zurück geben!
                returnEmpty==false: key nochmal zurückgeben
             */
            if (lang == null)
            {
                // With no explicit language, the current one is used, or the base language when
                // none is set.
                lang = (_defaultLang == null ? _baseLang : _defaultLang);
            }

            return getTranslation(key, _translator, insertIfNew, lang, returnEmpty);
        }

        /// <summary>
        /// Gibt alle Übersetzungen für eine Key zurück - außer BaseLang!
        /// Key = BaseLang, Value = lang-Text
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public Dictionary<string, string> getTranslations(string key)
        {
            Dictionary<string, string> translations = new Dictionary<string, string>();
            foreach (language l in _translator.languages)
            {
                string _lang = l.Lang;
                if (_lang != _baseLang)
                {
                    string value = this.getTranslation(key, false, _lang, true);
                    // Dictionary.Add throws on a duplicate key, so this relies on each Lang code
                    // appearing only once in the language table.
                    translations.Add(_lang, value);
                }
            }

            return translations;
        }

        /// <summary>
        /// Gibt alle Übersetzungen zurück - außer BaseLang!
        /// Key1 = BaseLang, Value = Dictionary
        /// Key2 = lang,     Value = lang-Text
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, string>> getAllTranslations()
        {
            Dictionary<string, Dictionary<string, string>> translations = new Dictionary<string, Dictionary<string, string>>();
            // Distinct is needed because every key has one row per non-base language.
            var keys = (from t in _translator.translations select t.DE).Distinct();
            foreach (string key in keys)
            {
                Dictionary<string, string> trans = getTranslations(key);
                translations.Add(key, trans);
            }
            return translations;
        }

        /// <summary>
        /// Prüft auf Vorhandensein eines Textes!
        /// Groß- und Kleingeschriebene Texte sind gleich!
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public bool textExists(string text)
        {
            // The comparison is done here on the upper-cased key. All distinct keys are loaded and
            // compared one by one.
            text = text.ToUpper();
            var keys = (from t in _translator.translations select t.DE).Distinct();
            foreach (string key in keys)
            {
                if (text == key.ToUpper())
                {
                    return true;
                }
            }
            return false;
        }

        public static string getTranslation(string key, translatorEntities trEn = null, bool insertIfNew = false, string lang = null, bool returnEmpty = false, bool isErrorMessage = false)
        {
            if (trEn == null)
            {
                // Without a context, a new translatorEntities is made with its default connection,
                // not the one built in initDB.
                trEn = new translatorEntities();
            }

            if (lang == null)
            {
                // _defaultLang is static, so the DefaultLang setter of any instance changes the
                // language used by these static helpers.
                lang = (_defaultLang == null ? _baseLang : _defaultLang);
            }

            string _return = null;
            try
            {
                // The key is stored in the DE column, and it is also the text in the base
                // language. When no row has this key, First throws InvalidOperationException, and
                // the catch below either inserts the key or reports it.
                var words = from t in trEn.translations where t.DE == key select t;
                var word = words.First();
                // For the base language the key is the text itself. The language table is not
                // checked here.
                if (lang == _baseLang)
                {
                    //key in Base-Language benötigt keine Suche im ADO.Net
                    _return = word.DE;
                }
                else
                {
                    if (!languageExists(lang, trEn))
                    {
                        string msg = "Die Sprache '{0}' wird nicht unterstützt!";
                        string[] pramters = { lang };
                        showMessage(msg, pramters, trEn, _baseLang);
                    }
                    else
                    {
                        var query = from t in trEn.translations where t.DE == key && t.lang == lang.ToUpper() select t;
                        // Single also throws InvalidOperationException when this key has no row
                        // for lang. That goes to the same catch as a missing key, so with
                        // insertIfNew the key is returned.
                        word = query.Single();
                        //wenn der gesuchte Text nicht vorhanden ist, wird je nach Einstellung 'returnEmpty' ein Leerstring oder der key zurück gegeben
                        _return = (word.value == "" && !returnEmpty ? key : word.value);
                    }
                }
            }
            catch (InvalidOperationException)
            {
                // addText is called with an empty dictionary, so every non-base language gets an
                // empty value. This key then falls back to itself until it is translated.
                if (insertIfNew == true)
                {
                    addText(key, new Dictionary<string, string>(), trEn);
                    _return = key;
                }
                else
                {
                    if (!isErrorMessage)
                    {
                        string msg = "'{0}' existiert nicht in der Datenbank!";
                        string[] parameters = { key };
                        showMessage(msg, parameters, trEn);
                    }
                    else
                    {
                        //wenn getTranslation() durch einen showError-Aufruf intern benötigt wird, soll nicht wieder über
                        //showError und getTranslation gearbeitet werden (Endlos-Schleife)
                        //Problematische Methoden: showMessage, showError und getTranslation
                        _return = key;
                    }
                }
            }
            catch (Exception exp)
            {
                // On any other error the result stays null, and callers have to cope with a null
                // text. Texts needed by showMessage and showError fall back to the key itself.
                if (isErrorMessage)
                {
                    _return = key;
                }
                else
                {
                    showError(exp, exp.Message, trEn);
                }
            }

            return _return;
        }

        public bool languageExists(string lang)
        {
            return languageExists(lang, _translator);
        }

        private static bool languageExists(string lang, translatorEntities trEn)
        {
            foreach (language l in trEn.languages)
            {
                if (l.Lang == lang.ToUpper())
                {
                    return true;
                }
            }
            return false;
        }

        public List<language> getLanguages()
        {
            var _lang = from l in _translator.languages select l;
            return _lang.ToList();
        }

        public bool addLanguage(string lang, string description)
        {
            lang = lang.ToUpper();
            if (this.languageExists(lang))
            {
                string msg = "'{0}' wird bereits unterstützt!";
                string[] parameters = { lang };
                showMessage(msg, parameters, _translator);
                return false;
            }
            try
            {
                language l = new language();
                l.Lang = lang;
                l.Description = description;
                _translator.languages.AddObject(l);
                // The language is saved first, so it exists even if adding its rows fails below.
                _translator.SaveChanges();

                //_translator.translation kennt bereits alle vorhandenen Texte
                var keys = (from t in _translator.translations select t.DE).Distinct();
                foreach (string key in keys)
                {
                    translation tr = new translation();
                    tr.DE = key;
                    tr.lang = lang;
                    tr.value = "";
                    _translator.translations.AddObject(tr);
                }
                _translator.SaveChanges();
                return true;
            }
            catch (Exception exp)
            {
                showError(exp, exp.Message, _translator);
                return false;
            }
        }

        public bool saveChanges()
        {
            try
            {
                _translator.SaveChanges();
                return true;
            }
            catch (Exception exp)
            {
                showError(exp, exp.Message, _translator);
                return false;
            }
        }

        public bool updateLanguage(string lang, string description)
        {
            lang = lang.ToUpper();
            if (!this.languageExists(lang))
            {
                string msg = "'{0}' wird nicht unterstützt!";
                string[] parameters = { lang };
                showMessage(msg, parameters, _translator);
                return false;
            }

            try
            {
                var _lang = from x in _translator.languages where x.Lang == lang select x;
                language l = _lang.First();
                l.Description = description;
                _translator.SaveChanges();
                return true;
            }
            catch (Exception exp)
            {
                showError(exp, exp.Message, _translator);
                return false;
            }
        }

        /// <summary>
        /// Löscht eine Sprache und alle ihre Übersetzungen!
        /// Die BaseLang kann nicht gelöscht werden!
        /// </summary>
        /// <param name="lang"></param>
        /// <returns></returns>
        public bool deleteLanguage(string lang)
        {
            lang = lang.ToUpper();
            // The base language has no rows of its own; its text is the key, so it cannot be
            // removed.
            if (lang == _baseLang)
            {
                //the _baseLanguage kann nicht gelöscht werden!
                string msg = "Die Sprache '{0}' kann nicht gelöscht werden!";
                string[] parameters = { lang };
                showMessage(msg, parameters, _translator);

                return false;
            }
            if (!this.languageExists(lang))
            {
                string msg = "'{0}' wird nicht unterstützt!";
                string[] parameters = { lang };
                showMessage(msg, parameters, _translator);

                return false;
            }

            try
            {
                //alle Übersetzungen löschen ...
                var _lang = from x in _translator.languages where x.Lang == lang select x;
                language l = _lang.Single();
                _translator.languages.DeleteObject(l);

                var keys = (from t in _translator.translations select t.DE).Distinct();
                foreach (string key in keys)
                {
                    var ts = (from t in _translator.translations where t.DE == key && t.lang == lang select t);
                    // Single expects exactly one row per key for this language, which addText and
                    // addLanguage create.
                    translation trans = ts.Single();
                    _translator.translations.DeleteObject(trans);
                }

                _translator.SaveChanges();
                return true;
            }
            catch (Exception exp)
            {
                showError(exp, exp.Message, _translator);
                return false;
            }
        }

        /// <summary>
        /// Lässt die Caption-Texte uebersetzen.
        /// </summary>
        /// <param name="control"></param>
        public bool translateControls(Control control, string lang = null, bool translateChildren = true)
        {
            try
            {
                if (lang == null)
                {
                    lang = (_defaultLang == null ? _baseLang : _defaultLang);
                }

                Type type = control.GetType();
                if (type != typeof(TextBox) || type != typeof(TextBoxBase))
                {
                    //Textbox wird übersprungen damit der Daten angezeigt werden. -> jetzt nicht mehr!
                    string key = control.Text;
                    if (key.Trim() != "")
                    {
                        // The control's current Text is the lookup key, so controls must hold
                        // base-language text. Calling this again on a control that was already
                        // translated uses the translated text as the key. Because insertIfNew is
                        // true, an unknown text is added as a new key instead of being reported.
                        string value = this.getTranslation(key, true, lang);
                        control.Text = value;
                    }

                    if (translateChildren)
                    {
                        foreach (Control child in control.Controls)
                        {

                            // The language is passed down so that children use the same language
                            // as their parent.
                            translateControls(child, lang, true);
                        }
                    }


                    //ContextMenu
                    PropertyInfo prop = type.GetProperty("ContextMenuStrip");
                    if (prop != null)
                    {
                        ContextMenuStrip cmnu = (ContextMenuStrip)prop.GetValue(control, null);
                        translateContextMenuStrip(cmnu, lang);
                    }

                    //ToolStrip mit Inhalt
                    if (control is ToolStrip)
                    {
                        translateToolStrip((ToolStrip)control, lang);
                    }
                }
                return true;
            }
            catch (Exception exp)
            {
                showError(exp, exp.Message, _translator);
            }
            return false;
        }

        private void translateContextMenuStrip(ContextMenuStrip _cmnu, string _lang)
        {
            if (_cmnu != null)
            {
                translateToolStripItemCollection(_cmnu.Items, _lang);
            }
        }

        private void translateToolStrip(ToolStrip _ts, string _lang)
        {
            if (_ts != null)
            {
                translateToolStripItemCollection(_ts.Items, _lang);
            }
        }

        private void translateToolStripItemCollection(ToolStripItemCollection _items, string _lang)
        {
            foreach (ToolStripItem item in _items)
            {
                // Items with blank text, such as separators, are skipped. Without this, an empty
                // key would be inserted into the database.
                if (item.Text.Trim() != "")
                {
                    // Only the top-level items are translated here. Drop-down items nested below
                    // them are not visited.
                    item.Text = this.getTranslation(item.Text, true, _lang);
                }
            }
        }
    }
}
