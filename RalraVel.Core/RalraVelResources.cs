namespace RalraVel.Core
{
    /// <summary>
    /// The project's resource strings.
    /// </summary>
    internal static class RalraVelResources
    {
        /// <summary>
        /// Matches any character that Revit refuses in names: \ : { } [ ] | ; &lt; &gt; ? ` ~
        /// </summary>
        internal const string InvalidCharacterPattern = @"[\\:{}\[\]|;<>?`~]";
    }
}
