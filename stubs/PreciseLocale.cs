// Stand-in for the PreciseLocale plug-in: the device's language id, read from this machine's
// locale environment (LC_ALL, else LANG).
using System;

public static class PreciseLocale
{
    /// <summary>
    /// "ll_CC" as the locale names it: "pt_BR.UTF-8" gives "pt_BR"; no locale gives "en_US".
    /// </summary>
    public static string GetLanguageID()
    {
        string locale = Environment.GetEnvironmentVariable("LC_ALL");
        if (string.IsNullOrEmpty(locale))
        {
            locale = Environment.GetEnvironmentVariable("LANG");
        }
        if (string.IsNullOrEmpty(locale))
        {
            return "en_US";
        }
        return locale.Split('.', '@')[0];
    }
}
