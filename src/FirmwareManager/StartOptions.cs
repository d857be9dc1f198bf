using Selvinex.Common;
using System.Globalization;

namespace FirmwareManager
{
    /// <summary>
    /// This class models incoming program arguments.
    /// </summary>
    internal class StartOptions : AppSettings
    {
        /// <summary>
        /// Arg[language].
        /// </summary>
        private const string LANGUAGE = "language";

        /// <summary>
        /// Arg[supervisor].
        /// </summary>
        private const string SUPERVISOR = "sm";

        /// <summary>
        /// Gets the language.
        /// </summary>
        /// <value>The language.</value>
        public CultureInfo Language
        {
            get
            {
                // An empty or blank argument falls back to the current culture; an unknown culture
                // name makes GetCultureInfo throw.
                if (!string.IsNullOrWhiteSpace(this[LANGUAGE])) {
                    return CultureInfo.GetCultureInfo(this[LANGUAGE]);
                }
                return CultureInfo.CurrentCulture;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="FirmwareManager.StartOptions"/> option is enabled.
        /// </summary>
        /// <value><c>true</c> if supervisor; otherwise, <c>false</c>.</value>
        public bool Supervisor
        {
            get
            {
                // The option is a switch: its presence alone enables it, whatever value it
                // carries.
                return this[SUPERVISOR] != null;
            }
        }

        /// <summary>
        /// Loads the options.
        /// </summary>
        public void Load()
        {
            // The result of loading is not used; missing arguments just leave the properties on
            // their defaults.
            bool result = this.LoadFromArguments();
        }
    }
}
