/*
 * Sign-in record: marshal CPR, event id, timestamp and a record id.
 */
using System;

namespace RalraVia.Models
{
    public class ClsSignIn
    {

        public int Id { get; set; }
        public string CPR { get; set; }

        public int EventId { get; set; }

        public DateTime SignInDateTime { get; set; }

    }
}
