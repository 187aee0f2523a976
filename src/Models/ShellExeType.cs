/*
 * Declares three named values for classifying a shell executable.
 */
namespace UpdaterServiceUtility.Models
{
    public enum ShellExeType
    {
        Explorer,
        SelfService,
        Other         // Other executable
    }
}
