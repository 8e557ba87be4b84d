/*
 * Settings entity holding a version number, an optional change time and a client string.
 */
using System;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class DbSetting
    {
        public int Version { get; set; }
        public Nullable<System.DateTime> ChangedOn { get; set; }
        public string Client { get; set; }
    }
}
