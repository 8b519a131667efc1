/*
 * Sign-in and sign-out records linking a marshal's CPR to an event id and a timestamp. Info
 * variants add the marshal's name, license number, gender, first mobile, group, role and photo
 * link for display. All four are plain data classes with no logic.
 */
using System;

namespace RalraVia.Models
{
    public class ClsMarshalsSignIn
    {


        public int EventId { get; set; }

        public string CPR { get; set; }

        public DateTime SignInDateTime { get; set; }

    }

    /// <summary>
    /// Same keys as ClsMarshalsSignIn, flattened with profile, license, group and role names into
    /// one row.
    /// </summary>
    public class ClsMarshalsSignInInfo
    {

        public int EventId { get; set; }

        public string CPR { get; set; }

        public DateTime SignInDateTime { get; set; }

        public string FullName { get; set; }

        public string LicenseNumber { get; set; }

        public string Gender { get; set; }

        public string Mobile1 { get; set; }
        public string GroupName { get; set; }

        public string RoleName { get; set; }
        public string PhotoUrl { get; set; }

    }

    public class ClsMarshalsSignOut
    {


        public int EventId { get; set; }

        public string CPR { get; set; }

        public DateTime SignOutDateTime { get; set; }

    }

    public class ClsMarshalsSignOutInfo
    {

        public int EventId { get; set; }

        public string CPR { get; set; }

        public DateTime SignOutDateTime { get; set; }

        public string FullName { get; set; }

        public string LicenseNumber { get; set; }

        public string Gender { get; set; }

        public string Mobile1 { get; set; }
        public string GroupName { get; set; }

        public string RoleName { get; set; }
        public string PhotoUrl { get; set; }
    }
}
