/*
 * Wraps a list of marshal sign-in entries with an admin flag.
 */
using System.Collections.Generic;

namespace RalraVia.Models
{
    public class MarshalSignInVM
    {
        public List<ClsMarshalsSignInInfo> marshalsSignIn { get; set; }
        public bool IsSignInAdmin { get; set; }
    }
}
