namespace Ixtelin.Synapse3.Common
{
    public static class Global
    {
        /// <summary>
        /// The service modules that answer the audio clients; each is the first segment of its routes.
        /// </summary>
        public static class ModuleIdentifier
        {
            /// <summary>
            /// These values are sent verbatim as URL path text, so changing one changes the route
            /// called.
            /// </summary>
            public const string AUDIO = "audio";
            public const string AECR = "aecr";
        }
    }
}
