/*
 * Process-wide license state that License fills from the server or the local file and reads back.
 */
using System;

namespace ElroLor.PrisaLor
{
    public static class LicenseInfo
    {
        public static DateTime validTo;
        public static int toolID = 0;
        public static string licenseID = "";
        public static string licenseType = "";
        public static string key = "";
    }
}
