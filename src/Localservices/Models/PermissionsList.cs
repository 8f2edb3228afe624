/*
 * Wraps the Permissions rows in a single ROW_DATA list.
 */
using System.Collections.Generic;

namespace VelroMex.Localservices.Models
{
    public class Permissionslist
    {
        public List<Permissions> ROW_DATA { get; set; }
    }
}
