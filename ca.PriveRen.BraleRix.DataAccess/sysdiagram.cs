/*
 * Stores one named diagram row with owner and diagram keys, an optional version and a binary
 * definition.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ca.PriveRen.BraleRix.DataAccess
{
    public partial class sysdiagram
    {
        public string name { get; set; }
        public int principal_id { get; set; }
        public int diagram_id { get; set; }
        public Nullable<int> version { get; set; }
        /// <summary>
        /// definition is a raw byte array, kept and returned exactly as stored with no
        /// interpretation here.
        /// </summary>
        public byte[] definition { get; set; }
    }
}
