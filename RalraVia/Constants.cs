using System;

namespace RalraVia
{
    public static class Constants
    {
        /// <summary>
        /// The web service's address, from the setting RALRAVIA_REST_URL; it ends in "/".
        /// </summary>
        public static string RestUrl => Environment.GetEnvironmentVariable("RALRAVIA_REST_URL") ?? "http://127.0.0.1:5080/";
    }
}
