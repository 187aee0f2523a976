namespace UtilityDotNet
{
    using System;
    using System.IO;

    /// <summary>
    /// Shared helpers for the product's install locations.
    /// </summary>
    public class CWAUtility
    {
        private const string ObrotroFolderName = "Obrotro";

        /// <summary>
        /// Gets the Obrotro folder under Program Files (x86).
        /// </summary>
        /// <returns>A <see cref="string"/> value, containing the Obrotro folder path.</returns>
        public string GetProgramFilesObrotroLocation()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), ObrotroFolderName);
        }
    }
}
