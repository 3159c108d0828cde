/*
 * Declares the contract for deciding whether a tool command may run and for recording its use,
 * backed by credit counts and a trial phase. Most credit operations come as a local variant and an
 * online variant, and the online variants take a RalraNexInterface server handle. The first region
 * holds the two members meant for tools to call directly, and the second holds the members meant
 * for internal use.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Management;
using RalraNex;
using System.Collections;

namespace TeltaNex
{
    /// <summary>
    /// Contract for checking whether a tool command may run and for recording its use, with credit
    /// and trial checks done either locally or through a remote RalraNexInterface.
    /// </summary>
    public interface FuncInterface
    {

        #region Member Funktionen die von den Tools direkt verwendet werden können

        bool update_befehle(string tool_name, string befehl_name);

        /// <summary>
        /// The lizenzType argument has the same string type that determine_lizenzType returns.
        /// </summary>
        bool can_execute_befehl(string tool_name, string befehl_name, string lizenzType);

        #endregion

        #region Member Funktionen die nur zur internen Verwendung bestimmt sind

        bool update_befehle_lokal(string toolName, string befehlName);

        bool exists_enough_kredits_lokal(int anz_kredits);

        bool check_credit_lokal();

        int get_executed_kredits_lokal();

        int get_all_kredits_lokal();

        int get_kredit_anzahl_lokal(String tool_name, String befehl_name);

        /// <summary>
        /// The online variants take the customer id and server explicitly, so one connection can
        /// serve several calls.
        /// </summary>
        bool update_befehle_online(string toolName, string befehlName, int kd_id, int anzahl_kredits, RalraNexInterface server);

        bool exists_enough_kredits_online(int kd_id, int anz_kredits, RalraNexInterface server);

        int get_executed_kredits_online(int kd_id, string lokalOrOnline, RalraNexInterface server);

        int get_all_kredits_online(int kd_id, string lokalOrOnline, RalraNexInterface server);

        int get_kredit_anzahl_online(String tool_name, String befehl_name, RalraNexInterface server);

        int exist_user(String email, String password, RalraNexInterface server);

        /// <summary>
        /// Returns the server handle that the online members expect as their last parameter.
        /// </summary>
        RalraNexInterface createSeverConnection();

        string determine_lizenzType(string tool_name, int test_phase, int max_anz_aufrufe);

        /// <summary>
        /// Receives three registry keys plus the tool file name, together with the same trial
        /// values that determine_lizenzType takes.
        /// </summary>
        bool check_testPhase(string tool_name, RegistryKey tool_reg, RegistryKey autodesk_reg, RegistryKey current_user_reg,
                string tool_fileName, int test_phase, int max_anz_aufrufe);

        List<Hashtable> get_detailed_einkäufe(List<String> einkäufe);

        void unregister_tcpChannel();

        String get_password();

        String get_email_address();

        void set_password(string password);

        void set_email_address(string email);

        bool x_is_ok();

        #endregion
    }
}
