/*
 * Pairs a Name string with the ImportFileType value it belongs to.
 */
namespace PasswordAnalysis.Models
{
    public class ImportItemInfo
    {
        public string Name { get; set; }
        public ImportFileType FileType { get; set; }
    }
}
