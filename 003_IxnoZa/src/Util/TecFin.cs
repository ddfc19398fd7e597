/*
 * Copies this product's fixed name and version into Program's static properties, which
 * GetFullAppName reads.
 */
namespace IxnoZa.Util
{
    public static class TecFin
    {
        static string productName = "Harborline TecFin";
        static string productVersion = "2";

        public static void SetProductInfo()
        {
            Program.ProductName = productName;
            Program.ProductVersion = productVersion;
        }
    }
}
