/*
 * Plain data holder for a system user: a numeric id, a name, and admin and inactive flags, each a
 * read-write property over a private field.
 */
using System.Xml.Serialization;

namespace PrilaDex.Manufacturing.Core.Application
{
    public class ProductionSysUser
    {

        private int fUserID;
        private string fName;
        private bool fAdmin;
        private bool fInactive;

        public int UserID { get { return fUserID; } set { fUserID = value; } }
        public string Name { get { return fName; } set { fName = value; } }
        public bool Admin { get { return fAdmin; } set { fAdmin = value; } }
        public bool Inactive { get { return fInactive; } set { fInactive = value; } }

    }
}
