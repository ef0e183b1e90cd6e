namespace BrivaTia.Model.Models
{
    /// <summary>
    /// The legal notices shown by the About screens.
    /// </summary>
    public static class LicenseStore
    {
        public static string LegalText
        {
            get
            {
                return "Alarm panel remote control\n" +
                       "Remote control of intrusion-alarm panels. Copyright its authors. All rights reserved.\n\n" +
                       "This program ships the following libraries, each under its own licence:\n" +
                       "log4net - Apache License 2.0, Copyright The Apache Software Foundation\n" +
                       "Json.NET (Newtonsoft.Json) - MIT License, Copyright James Newton-King\n" +
                       "ServiceStack.Text - ServiceStack licence (servicestack.net/terms), Copyright ServiceStack, Inc.\n" +
                       "FluentValidation - Apache License 2.0, Copyright .NET Foundation and Contributors\n" +
                       "sqlite-net - MIT License, Copyright Krueger Systems, Inc.\n" +
                       "SQLitePCLRaw - Apache License 2.0, Copyright SourceGear, LLC\n" +
                       "SQLite - public domain\n" +
                       "SkiaSharp - MIT License, Copyright Microsoft Corporation\n" +
                       "Skia - BSD 3-Clause License, Copyright Google Inc.\n\n" +
                       "The licences are given in full at the libraries' own sites. The libraries are provided " +
                       "\"as is\", without warranty of any kind.";
            }
        }
    }
}
