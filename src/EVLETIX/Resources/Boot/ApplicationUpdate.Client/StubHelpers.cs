using System.IO;

namespace ApplicationUpdate.Client
{
    public static class StubHelpers
    {
        public static string GetTempPath()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ApplicationUpdate.Client")).FullName;
        }

        public static string CopyReferenceFileForStub(string file)
        {
            return CopyFileForStub(file);
        }

        public static string CopyFileForStub(string file, string target = null)
        {
            target = target ?? Path.Combine(GetTempPath(), Path.GetFileName(file));
            File.Copy(file, target, true);
            return target;
        }
    }
}
