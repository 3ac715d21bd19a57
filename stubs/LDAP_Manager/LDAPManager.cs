// Stand-in for the LDAP sign-in library; no directory server is asked. Its users are the appSettings
// keys "LDAPUser:<name>" with the value "<password>;<first name>;<last name>": a listed user's right
// password gives that user's ADUser, anything else null.
using System.Configuration;

namespace LDAP_Manager
{
    public class ADUser
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }

    public class LDAPManager
    {
        public ADUser LogUser(string pUserName, string pPassword)
        {
            string entry = ConfigurationManager.AppSettings["LDAPUser:" + pUserName];
            if (entry == null)
            {
                return null;
            }
            string[] fields = entry.Split(';');
            if (fields[0] != pPassword)
            {
                return null;
            }
            return new ADUser { FirstName = fields[1], LastName = fields[2] };
        }
    }
}
