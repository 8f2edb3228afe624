/*
 * Wraps the Roles rows in a single ROW_DATA list.
 */
using System.Collections.Generic;

namespace VelroMex.Localservices.Models
{
    public class Roleslist
    {
        public List<Roles> ROW_DATA { get; set; }
    }
}
