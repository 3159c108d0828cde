/*
 * Serves remoting clients from one shared object that answers calls about customers, credit keys
 * and per-command credit costs by querying two SQL Server databases named in the application
 * settings. Key activation runs as a chain: check the customer, then the key, then mark the key
 * used and report the credit's details. get_all_kredits, get_executed_kredits and
 * update_befehle_online read and record credit totals per customer. create_kredit_object sends the
 * full command cost list with each entry encrypted into a KPB string. A watcher thread started by
 * the constructor ends the process once a client has set the shared kill flag.
 */
using System;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;
using System.Collections;
using System.Configuration;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using System.Xml.Serialization;
using System.IO;

namespace RalraNex
{
    /// <summary>
    /// Deriving from MarshalByRefObject means clients hold a proxy, so every call, including
    /// database access and the process exit, runs inside this server process.
    /// </summary>
    public class RalraNex
    : MarshalByRefObject,
    RalraNexInterface
    {
        //thread für den prozess-check
        private Thread _myThread;

        //um den prozess vom client zu killen
        private static bool _kill_process;


        //key und initialisierungsvektoren für die ver- und entschlüsselung
        private int _ks = 256;
        /// <summary>
        /// _ks is the key size in bits, _pi the iteration count for key derivation, _iv the ASCII
        /// initialisation vector, _sv the ASCII salt, _pp the passphrase and _ha the hash name. All
        /// of them feed encrypt, and anything that decrypts a KPB string needs the same values.
        /// </summary>
        private int _pi = 2;
        private string _iv = "IV_PLACEHOLDER16";
        private string _sv = "<salt>";
        private string _pp = "<passphrase>";
        private string _ha = "SHA1";


        //Konstruktor der VALRARIXSrever Klasse
        private RalraNex()
        {
            // The constructor is private, but the remoting infrastructure still creates the
            // instance by reflection; each instance it creates starts its own watcher thread here.
            try
            {
                //thread initialisieren
                _myThread = new Thread(new ThreadStart(killProcess));
                //thread starten
                _myThread.Start();

            }
            catch (Exception ex)
            {
                Console.WriteLine("Fehler! " + ex.Message);
            }


        }
        
       
            //check ob client aktiv ist und wenn nicht dann prozess killen
        private void killProcess(){
            // Polls the static flag every ten seconds, so after kill_process the process ends with
            // exit code 0 within about ten seconds; the loop has no other way out.
            while (true)
            {
                    System.Threading.Thread.Sleep(10000);
                    if (_kill_process)
                    {
                        Environment.Exit(0);
                    }

            }
        }

        //function um eine verbindung mit dem server zu testen
        #region exist_connection

        /// <summary>
        /// Check the connection between LandaBex-Client and LandaBex-Server
        /// </summary>
        /// <returns>true if the connection exists; otherwise false</returns>
        public bool exist_connection()
        {
            // Always returns true: the client learns the server is reachable because the remote
            // call completes instead of throwing.
            return true;
        }

        #endregion

        #region kill_process

        /// <summary>
        /// Kill the current LandaBex-Server-process
        /// </summary>
        /// <returns>None</returns>
        public void kill_process()
        {
            // Only sets the static flag; the watcher thread performs the exit on its next poll, so
            // this call returns to the client before the server goes down.
            _kill_process = true;
        }

        #endregion

        #region activate_credit
        /// <summary>
        /// Activate the Kredits
        /// </summary>
        /// <returns>Kreditsinformationen</returns>
        public Hashtable activate_credit(string email, string password, string key, string pcid)
        {
            // Every path through the try block ends by adding a Message entry; Typ, Name, Preis
            // and AnzahlBefehle are added only when a key is activated in this call.
            Hashtable kredit_infos = new Hashtable();

            String message = "";
            String vorName             = "";
            String nachName            = "";
            String type                = "";
            String name                = "";
            String kreditPreis         = "";
            String kreditAnzahlBefehle = "";

            System.Data.SqlClient.SqlConnection kreditVerbindung = new System.Data.SqlClient.SqlConnection();
            // Integrated Security logs in with the Windows account of the server process, on the
            // server named by the pbcdb setting and in catalog pbcdb.
            kreditVerbindung.ConnectionString =
            "Data Source=" + ConfigurationManager.AppSettings["pbcdb"] + ";" +
            "Initial Catalog=pbcdb;" +
            "Integrated Security=True";

            try
            {
                //Verbindung öffnen
                kreditVerbindung.Open();
                //Funktion um einen sql-befehl zu übergeben 
                SqlCommand kreditSqlBefehl = kreditVerbindung.CreateCommand();

                //Abfrage, um die kd_id, kdf_id, kd_vorname, kd_name zu bekommen
                kreditSqlBefehl.CommandText = "SELECT  kd_id, kdf_id, kd_vorname, kd_name FROM valrarix_kd WHERE kd_email = @email AND kd_pwd = @password;";
                // Null arguments are sent as DBNull; an equality test against NULL matches no row,
                // so a null email or password leads to the not-found message.
                kreditSqlBefehl.Parameters.AddWithValue("@email", (object)email ?? DBNull.Value);
                kreditSqlBefehl.Parameters.AddWithValue("@password", (object)password ?? DBNull.Value);

                System.Data.SqlClient.SqlDataReader kreditReader = kreditSqlBefehl.ExecuteReader();

                //Kunde exsistiert nicht
                if (!kreditReader.HasRows)
                {
                    message += "Fehler! Die eingegebene Email-Adresse oder das Passwort ist falsch!";
                    kreditReader.Close();
                }
                //Kunde exsistiert
                else
                {
                    //read erste zeile
                    kreditReader.Read();
                    //id aus der tabele bekommen
                    int kd_id = Convert.ToInt32(kreditReader[0].ToString());
                    // Only the first matching customer row is used; any further rows with the same
                    // email and password are ignored.
                    int kdf_id = Convert.ToInt32(kreditReader[1].ToString());
                    vorName = kreditReader[2].ToString();
                    nachName = kreditReader[3].ToString();

                    kreditReader.Close();

                    // The same command object is reused, so @email and @password stay in its
                    // parameter list; the statement simply does not reference them. A row comes
                    // back only if the key belongs to this customer's kd_id and kdf_id.
                    kreditSqlBefehl.CommandText = "SELECT  kredit_id, ukredit_id, ukredit_aktiviert FROM valrarix_used_kredits WHERE kd_id = " + kd_id +
                                              " AND kdf_id = " + kdf_id +
                                              " AND ukredit_key =@key;";
                    kreditSqlBefehl.Parameters.AddWithValue("@key", (object)key ?? DBNull.Value);

                    kreditReader = kreditSqlBefehl.ExecuteReader();

                    //Schlüssel exsistiert nicht
                    if (!kreditReader.HasRows)
                    {
                        message += "Fehler! Der eingegebene Schlüssel ist falsch!";
                        kreditReader.Close();
                    }
                    else
                    {
                        kreditReader.Read();
                        int kredit_id = Convert.ToInt32(kreditReader[0].ToString());
                        int ukredit_id = Convert.ToInt32(kreditReader[1].ToString());
                        string aktiviert_ja_nein = kreditReader[2].ToString();

                        kreditReader.Close();


                        // Any value other than the exact string Ja counts as not yet activated,
                        // including NULL, which ToString turns into an empty string.
                        if (aktiviert_ja_nein != "Ja")
                        {
                            //online oder lokaler kredit, und tool name

                            kreditSqlBefehl.CommandText =
                                "SELECT  kredit_type, kredit_befehle, kredit_preis FROM valrarix_kredits WHERE kredit_id = " + kredit_id + ";";


                            // The read assumes the credit row exists; if it does not, reading its
                            // columns throws, and the catch reports an error before the key is
                            // marked as used.
                            kreditReader = kreditSqlBefehl.ExecuteReader();
                            kreditReader.Read();
                            type = kreditReader[0].ToString();
                            kreditAnzahlBefehle = kreditReader[1].ToString();
                            kreditPreis = kreditReader[2].ToString();
                            kreditReader.Close();



                            // Marks the key as used and binds it to the caller's PC id; a later
                            // activation of the same key then takes the else branch below.
                            kreditSqlBefehl.CommandText =
                                "update valrarix_used_kredits set ukredit_pcid = @pcid,  ukredit_aktiviert='Ja' where ukredit_id = " + ukredit_id + ";";
                            kreditSqlBefehl.Parameters.AddWithValue("@pcid", (object)pcid ?? DBNull.Value);

                            kreditSqlBefehl.ExecuteNonQuery();

                            //Kredit wurde als aktiviert betrachtet und versended
                            //die corecte daten an den client
                            name = vorName + " " + nachName;

                            // This assignment replaces the message, while the failure branches
                            // append with +=. For example, first name A and last name B give the
                            // Name entry A B.
                            message = "Ihre Kredit wurde erfolgreich aktiviert!";

                            kredit_infos.Add("Typ", type);
                            kredit_infos.Add("Name", name);
                            kredit_infos.Add("Preis", kreditPreis);
                            kredit_infos.Add("AnzahlBefehle", kreditAnzahlBefehle);
                        }
                        else
                        {
                            //Wenn ein Schlüssel schon einmal aktiviert wurde, kann man ihn nicht mehr aktivieren
                            message = "Fehler! Dieser Schlüssel wurde bereits verwendet!";

                        }


                    }


                }
            }
            catch (Exception ex)
            {
                // The exception text is appended to any earlier message, printed on the server
                // console and returned as the Message entry.
                message += "Fehler! ";
                message += ex.Message;
                Console.WriteLine(message);
            }
            kredit_infos.Add("Message", message);

            return kredit_infos;
        }

        #endregion

        #region exist_email

        /// <summary>
        /// exist a user (email, password)
        /// </summary>
        /// <param name="email"></param>
        /// <param name="password"></param>
        /// <returns>the id from the Database</returns>
        public int exist_user(string email, string password)
        {
            // Returns the customer id of the first row matching email and password, or -1 when
            // there is no such row or the query fails.
            int kd_id = -1;

            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection();

            conn.ConnectionString =
            "Data Source=" + ConfigurationManager.AppSettings["pbcdb"] + ";" +
            "Initial Catalog=pbcdb;" +
            "Integrated Security=True";

            try
            {
                //Verbindung öffnen
                conn.Open();

                //Funktion um einen sql-befehl zu übergeben 
                SqlCommand cmdSelect = conn.CreateCommand();
                //exist email and password?
                cmdSelect.CommandText = "SELECT  kd_id FROM valrarix_kd WHERE kd_email = @email AND kd_pwd = @password;";
                cmdSelect.Parameters.AddWithValue("@email", (object)email ?? DBNull.Value);
                cmdSelect.Parameters.AddWithValue("@password", (object)password ?? DBNull.Value);

                //Abfrage übergeben
                System.Data.SqlClient.SqlDataReader reader = cmdSelect.ExecuteReader();

                //exist email with this password
                if (reader.HasRows)
                {
                    reader.Read();
                    // The value goes through ToString and Convert.ToInt32, so a NULL id becomes an
                    // empty string and throws FormatException; the catch prints it and -1 is
                    // returned.
                    kd_id = Convert.ToInt32(reader[0].ToString());
                }

                reader.Close();

                conn.Close();

            }
            catch (Exception ex)
            {
                string message = ex.Message;
                Console.WriteLine("Fehler! " + message);
            }

            return kd_id;

        }

        #endregion

        //get_kredit_anzahl
        #region get_kredit_anzahl(tool_name, befehl_name,)

        /// <summary>
        /// get the anzahl of an kredit
        /// </summary>
        /// <param name="tool_name"></param>
        /// <param name="befehl_name"></param>
        /// <returns></returns>
        public int get_kredit_anzahl(string tool_name, string befehl_name)
        {
            // -1 stands both for an unknown tool and command pair and for a database failure; the
            // return value alone does not tell them apart.
            int kredit_anzahl = -1;

            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection();

            // Command costs come from the database selected by the d0055fcc setting, not from
            // pbcdb.
            conn.ConnectionString =
            "Data Source=" + ConfigurationManager.AppSettings["d0055fcc"] + ";" +
            "Initial Catalog=d0055fcc;" +
            "Integrated Security=True";

            try
            {
                //Verbindung öffnen
                conn.Open();

                //Funktion um einen sql-befehl zu übergeben 
                SqlCommand cmdSelect = conn.CreateCommand();


          
                cmdSelect.CommandText = "SELECT  dt_kredits FROM dt_befehl_kredits WHERE dt_tool_name = @tool_name AND dt_befehl_name = @befehl_name;";
                cmdSelect.Parameters.AddWithValue("@tool_name", (object)tool_name ?? DBNull.Value);
                cmdSelect.Parameters.AddWithValue("@befehl_name", (object)befehl_name ?? DBNull.Value);
         
                //Abfrage übergeben
                System.Data.SqlClient.SqlDataReader reader = cmdSelect.ExecuteReader();

                if (reader.HasRows)
                {
                    reader.Read();
                    kredit_anzahl = Convert.ToInt32(reader[0].ToString());
                }

                reader.Close();

                conn.Close();

            }
            catch (Exception ex)
            {
                string message = ex.Message;
                Console.WriteLine("Fehler! " + message);
            }

            return kredit_anzahl;

        }

        #endregion

        //get_all_kredit_anzahl
        #region get_all_kredit

        /// <summary>
        /// get the sum of kredits
        /// </summary>
        /// <param name="kd_id"></param>
        /// <param name="lokalOrOnline"></param>
        /// <returns>summary of kredits</returns>
        public int get_all_kredits(int kd_id, string lokalOrOnline)
        {
            // Adds up kredit_befehle over every activated used credit of this customer whose
            // ukredit_lokalOnline equals lokalOrOnline. For example, two rows pointing at credits
            // worth 100 and 50 give 150, and a credit that appears in two rows counts twice.
            int summary_kredits = 0;

            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection();
            conn.ConnectionString =
            "Data Source=" + ConfigurationManager.AppSettings["pbcdb"] + ";" +
            "Initial Catalog=pbcdb;" +
            "Integrated Security=True";

            try
            {
               
                //Verbindung öffnen
                conn.Open();

                //Funktion um einen sql-befehl zu übergeben 
                SqlCommand cmdSelect = conn.CreateCommand();

                //Abfrage übergeben
                cmdSelect.CommandText = "SELECT kredit_id FROM valrarix_used_kredits WHERE kd_id = " + kd_id + " AND ukredit_lokalOnline = @lokalOrOnline AND ukredit_aktiviert ='Ja';";
                cmdSelect.Parameters.AddWithValue("@lokalOrOnline", (object)lokalOrOnline ?? DBNull.Value);
                System.Data.SqlClient.SqlDataReader reader = cmdSelect.ExecuteReader();
                List<int> kredit_id_list = new List<int>();

                while (reader.Read())
                {
                    int kredit_id = Convert.ToInt32(reader[0].ToString());
                    kredit_id_list.Add(kredit_id);
                }

                // The ids are collected and the first reader is closed before the follow-up
                // queries, because one connection carries only one open reader unless multiple
                // active result sets are enabled.
                reader.Close();

                if (kredit_id_list.Count > 0)
                {
                    foreach (var kred_id in kredit_id_list)
                    {
                        cmdSelect.CommandText =
                            "SELECT kredit_befehle FROM valrarix_kredits WHERE kredit_id = " + kred_id + ";";
                        System.Data.SqlClient.SqlDataReader reader2 = cmdSelect.ExecuteReader();
                        // If a referenced credit row is missing, Read finds nothing and the column
                        // access throws; the catch prints the error and the sum gathered so far is
                        // returned.
                        reader2.Read();
                        int kredit_to_add = Convert.ToInt32(reader2[0].ToString());
                        summary_kredits = summary_kredits + kredit_to_add;
                        reader2.Close();
                    }
                    
                }

                conn.Close();

            }
            catch (Exception ex)
            {
                string message = ex.Message;
                Console.WriteLine("Fehler! " + message);
            }

            return summary_kredits;

        }

        #endregion

        //summe der ausgeführten Kredits
        #region  get_executed_kredits

        /// <summary>
        /// get the sum of executed kredits
        /// </summary>
        /// <param name="kd_id"></param>
        /// <returns>summary of executed kredits</returns>
        public int get_executed_kredits(int kd_id)
        {
            // Sums exec_kredits_anzahl over all usage rows of the customer: rows 5 and 2 give 7,
            // no rows give 0, and a failure returns what was summed before it.
            int summary_kredits = 0;

            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection();
            conn.ConnectionString =
            "Data Source=" + ConfigurationManager.AppSettings["pbcdb"] + ";" +
            "Initial Catalog=pbcdb;" +
            "Integrated Security=True";

            try
            {
               
                //Verbindung öffnen
                conn.Open();

                //Funktion um einen sql-befehl zu übergeben 
                SqlCommand cmdSelect = conn.CreateCommand();
                cmdSelect.CommandText = "SELECT exec_kredits_anzahl FROM valrarix_executed_kredits WHERE kd_id = " + kd_id + ";";
                System.Data.SqlClient.SqlDataReader reader = cmdSelect.ExecuteReader();

                while (reader.Read())
                {
                    summary_kredits += Convert.ToInt32(reader[0].ToString());
                }

                reader.Close();

                conn.Close();

            }
            catch (Exception ex)
            {
                string message = ex.Message;
                Console.WriteLine("Fehler! " + message);
            }

            return summary_kredits;

        }

        #endregion
      

        #region update_befehle_online

        /// <summary>
        /// update die ausgeführte Kredits
        /// </summary>
        /// <param name="kd_id"></param>
        /// <param name="tool_name"></param>
        /// <param name="befehl_name"></param>
        /// <param name="anzahl_kredits"></param>
        /// <returns>bool value if it was successful or not</returns>
        public bool update_befehle_online(string tool_name, string befehl_name, int kd_id, int anzahl_kredits)
        {
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection();
            conn.ConnectionString =
            "Data Source=" + ConfigurationManager.AppSettings["pbcdb"] + ";" +
            "Initial Catalog=pbcdb;" +
            "Integrated Security=True";

            // True only when the insert ran without an exception; the number of affected rows is
            // not checked.
            bool update_successful;


            try
            {
                DateTime d = System.DateTime.Now;
                // The timestamp is formatted with the server's current culture and embedded as
                // quoted text, so the stored value depends on that culture and on how the column
                // converts the text.
                String date = d.ToString();

                //Verbindung öffnen
                conn.Open();

                //Funktion um einen sql-befehl zu übergeben 
                SqlCommand cmdInsert = conn.CreateCommand();
                // Each call inserts a new row rather than updating a total, and
                // get_executed_kredits later adds these rows together. The count is written as a
                // quoted literal that the database converts.
                cmdInsert.CommandText = " " +
"INSERT INTO valrarix_executed_kredits (kd_id, exec_kredits_toolName, exec_kredits_befehlName, exec_kredits_anzahl, exec_kredits_datum) VALUES (" +
kd_id + "," +
"@tool_name," +
"@befehl_name," +
"'" + anzahl_kredits + "'," +
"'" + date + "');";
                cmdInsert.Parameters.AddWithValue("@tool_name", (object)tool_name ?? DBNull.Value);
                cmdInsert.Parameters.AddWithValue("@befehl_name", (object)befehl_name ?? DBNull.Value);

                cmdInsert.ExecuteNonQuery();

                conn.Close();

                update_successful = true;

            }
            catch (Exception ex)
            {
                string message = ex.Message;
                Console.WriteLine("Fehler! " + message);
                update_successful = false;
            }

            return update_successful;

        }


        #endregion

        //Erzeugen ein Root-Objekt
        #region create_kredit_object

        /// <summary>
        /// Create an Object with all DT(J)-Commands
        /// </summary>
        /// <returns>Root</returns>
        public Root create_kredit_object()
        {
            //initialize the root object
            Root myNode = new Root();
            // The list is created up front, so a successful result is never null, even when the
            // table is empty and the Root holds no nodes.
            myNode.KNodes = new List<KNode>();

            //tool_name, befehl_name, kredit_anzahl
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection();
            conn.ConnectionString =
            "Data Source=" + ConfigurationManager.AppSettings["d0055fcc"] + ";" +
            "Initial Catalog=d0055fcc;" +
            "Integrated Security=True";

            try
            {
                //Verbindung öffnen
                DateTime d = System.DateTime.Now;
                d.ToString();
                conn.Open();

                //Funktion um einen sql-befehl zu übergeben 
                SqlCommand cmdSelect = conn.CreateCommand();

                cmdSelect.CommandText = " SELECT * from dt_befehl_kredits;";

                //Abfrage übergeben

                System.Data.SqlClient.SqlDataReader reader = cmdSelect.ExecuteReader();

                while (reader.Read())
                {
                    //get the values from sql-table
                    string tool_name;
                    string befehl_name;
                    int kredit_anzahl;
                    string kpb;

                    tool_name = reader["dt_tool_name"].ToString();
                    befehl_name = reader["dt_befehl_name"].ToString();
                    // Convert.ToInt16 limits each cost to the range -32768 to 32767; a larger
                    // value throws, the catch fires, and the whole method returns null instead of
                    // a partial list.
                    kredit_anzahl = Convert.ToInt16(reader["dt_kredits"].ToString());
                    // The three values are joined with plus signs before encryption: tool T,
                    // command B and cost 5 become T+B+5. The cost reaches the client only inside
                    // this KPB string, and a null from encrypt is stored as it is.
                    kpb = encrypt(tool_name + "+" + befehl_name + "+" + kredit_anzahl);

                    //create a new knode
                    KNode node = new KNode(tool_name, befehl_name, kpb);

                    //add it to the root nodes
                    myNode.KNodes.Add(node);
                }
                reader.Close();

                conn.Close();

                return myNode;
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                Console.WriteLine("Fehler! " + message);
            }

            // Any exception in the try block leaves the caller with null rather than a Root.
            return null;
        }


        #endregion

        //Verschluesseln
        #region encrypt

        /// <summary>
        /// encrypt a text with Rijndael
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private string encrypt(string text)
        {
            // Encrypts with Rijndael in CBC mode, using the fixed IV and a key derived from the
            // passphrase and salt, and returns Base64. Because key and IV never change, identical
            // text always yields identical output.
            try
            {
                //prepare the privat key and initialisation vectors and so
                byte[] key_vector = Encoding.ASCII.GetBytes(_iv);
                byte[] value_vector = Encoding.ASCII.GetBytes(_sv);
                byte[] text_unencrypted = Encoding.UTF8.GetBytes(text);

                //draw the privat key from the passwort
                PasswordDeriveBytes derivation_Password = new PasswordDeriveBytes(_pp, value_vector, _ha, _pi);
                // _ks / 8 = 256 / 8 = 32 bytes, which gives a 256-bit key derived from the
                // passphrase, the salt, the hash named by _ha and _pi iterations.
                byte[] key = derivation_Password.GetBytes(_ks / 8);

                //define the crypto class
                RijndaelManaged encrypted = new RijndaelManaged();
                // The default block size is 128 bits, so CreateEncryptor needs exactly 16 IV bytes
                // from _iv. The default PKCS7 padding rounds the output up to a multiple of 16:
                // T+B+5 (5 bytes) becomes 16 bytes, or 24 Base64 characters.
                encrypted.Mode = CipherMode.CBC;

                //define the end byte array and the crypto writer (the worker ;))
                ICryptoTransform crypto_writer = encrypted.CreateEncryptor(key, key_vector);
                MemoryStream text_encrypted = new MemoryStream();
                CryptoStream crypto_transform = new CryptoStream(text_encrypted, crypto_writer, CryptoStreamMode.Write);

                //encrypt!
                crypto_transform.Write(text_unencrypted, 0, text_unencrypted.Length);
                // FlushFinalBlock writes the padded last block; reading the memory stream before
                // this would miss it.
                crypto_transform.FlushFinalBlock();
                byte[] security_bytes = text_encrypted.ToArray();

                //close everything
                text_encrypted.Close();
                crypto_transform.Close();

                //make the string to the end
                string kpb = System.Convert.ToBase64String(security_bytes);
                return kpb;
            }
            catch (CryptographicException ex)
            {
                // Only CryptographicException is caught here; any other exception propagates, and
                // in create_kredit_object its catch then returns null for the whole list.
                Console.WriteLine("Fehler! " + ex.Message);
                return null;
            }
        }

        #endregion
    }
}
