/*
 * Contract that maps a file name to a local file path string.
 */
namespace RalraVia
{
    public interface IFileHelper
    {
        string GetLocalFilePath(string filename);
    }
}
