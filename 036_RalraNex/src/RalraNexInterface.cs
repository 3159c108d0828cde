/*
 * Declares the operations remoting clients call on the LandaBex service, covering connectivity,
 * shutdown, key activation, customer lookup, credit costs and totals, usage recording and the
 * encrypted command list.
 */
using System.Collections;

namespace RalraNex
{
    public interface RalraNexInterface
    {
        bool exist_connection();
        void kill_process();
        Hashtable activate_credit(string email, string password, string key, string pcid);
        int exist_user(string email, string password);
        int get_kredit_anzahl(string tool_name, string befehl_name);
        int get_all_kredits(int kd_id, string lokalOrOnline);
        int get_executed_kredits(int kd_id);
        bool update_befehle_online(string tool_name, string befehl_name, int kd_id, int anzahl_kredits);
        Root create_kredit_object();
    }
}
