namespace DllGetPara
{
    using System.IO;

    public class GetPara
    {
        // the folder for debug output; it is not created here
        public static string getDebugDir()
        {
            return Path.Combine(Directory.GetCurrentDirectory(), "debug");
        }
    }
}
