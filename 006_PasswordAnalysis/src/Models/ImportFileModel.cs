/*
 * Holds the import format currently chosen, as an ImportFileType value.
 */
namespace PasswordAnalysis.Models
{
    public class ImportFileModel
    {
        public ImportFileType CurrentFileType { get; set; }
    }
}
