// Stand-in for the code's own table of hidden strings, which is not part of this source: it decodes
// nothing and returns a placeholder made from the number alone ("s" and the number), so the settings
// file and the WMI data (stubs/Management/Wmi.xml) use these placeholders as names.
namespace pLTxp9wqpjc7L3ZrLV
{
    static class StringLookup
    {
        public static string xgQILZaJSX(int Number)
        {
            return "s" + Number;
        }
    }
}
