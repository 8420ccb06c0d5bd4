// Stand-in for the product's hidden string table, which can't be had: fr(N) returns N as text,
// so labels show numbers and the command-line switches are those numbers. Nothing is decoded.
namespace Core
{
    public static class StringTable
    {
        public static string fr(int id)
        {
            return id.ToString();
        }
    }
}
