/*
 * Defines the sqlite-net table classes, nested in one holder class, for user accounts, marshal
 * images and notifications.
 */
using RalraVia.Models;
using SQLite;
using System;

namespace RalraVia.Models
{
    public class MarshalAppTables
    {
        [Table("TblUsersAccount")]
        public class TblUsersAccount : IEntity
        {
            /// <summary>
            /// SQLite assigns Id on insert because of AutoIncrement.
            /// </summary>
            [PrimaryKey, AutoIncrement]
            public int Id { get; set; }
            /// <summary>
            /// CPR is the key LocalService matches on, but no attribute here makes it unique.
            /// </summary>
            public string CPR { get; set; }
            public string Email { get; set; }
            public string Password { get; set; }
            public bool LoggedIn { get; set; }
        }

        [Table("TblMarshalImage")]
        public class TblMarshalImage : IEntity
        {
            [PrimaryKey, AutoIncrement]
            public int Id { get; set; }
            public string CPR { get; set; }
            /// <summary>
            /// Holds raw image bytes alongside imgURL; GetProfileImage copies only imgURL.
            /// </summary>
            public byte[] img { get; set; }
            public string imgURL { get; set; }
        }

        [Table("TblNotifications")]
        public class TblNotifications : IEntity
        {
            [PrimaryKey, AutoIncrement]
            public int Id { get; set; }
            public string Type { get; set; }
            public string Subject { get; set; }
            public string Message { get; set; }
            /// <summary>
            /// The date-time and the read flag are stored as strings, not as typed values.
            /// </summary>
            public string MessageDateTime { get; set; }
            public string IsRead { get; set; }
        }
    }
}
