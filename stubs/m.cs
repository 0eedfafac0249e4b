// Stand-in for the program's hidden strings, m.ek(int). Nothing is decoded here: each id comes
// back as a placeholder made from the id alone, so captions and messages show ids.
internal static class m
{
    internal static string ek(int id)
    {
        return "[" + id + "]";
    }
}
