/*
 * Wraps a list of marshal sign-out entries with the IsSignInAdmin flag.
 */
using System.Collections.Generic;

namespace RalraVia.Models
{
    public class MarshalSignOutVM
    {
        public List<ClsMarshalsSignOutInfo> marshalsSignOut { get; set; }
        public bool IsSignInAdmin { get; set; }
    }
}
