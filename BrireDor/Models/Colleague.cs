/*
 * Contact subtype stored in the SQLite Colleague table, adding a string array of roles.
 */
using SQLite;

namespace BrireDor.Models
{
    [Table("Colleague")]
    public class Colleague : Contact
    {
        public string[] Roles { get; set; }
    }
}
