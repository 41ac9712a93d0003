using System.IO;

public static class FileStatus
{
    /// <summary>
    /// -1 when the file does not exist, 1 when it is open elsewhere (an exclusive open fails), else 0.
    /// </summary>
    public static int FileIsOpen(string fileName)
    {
        if (!File.Exists(fileName))
        {
            return -1;
        }
        try
        {
            using (new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
            }
            return 0;
        }
        catch (IOException)
        {
            return 1;
        }
    }
}
