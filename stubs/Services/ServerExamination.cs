// Stand-in for the server check (which hint server base to use): a setting picks it; nothing is probed.
using System;

public static class ServerExamination
{
    /// <summary>Host setting: when set, used before the environment variable.</summary>
    public static string Override { get; set; }

    /// <summary>Override, else $HINT_SERVER_URL (e.g. the file:// URL of the checkout's stubs/server/), else Constans.baseurl.</summary>
    public static string BaseURL
    {
        get
        {
            if (!string.IsNullOrEmpty(Override)) return Override;
            string env = Environment.GetEnvironmentVariable("HINT_SERVER_URL");
            return string.IsNullOrEmpty(env) ? Constans.baseurl : env;
        }
    }
}
