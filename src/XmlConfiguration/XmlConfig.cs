/*
 * Reads an XML file once in the constructor, gathers the attributes of every element with one tag
 * name from StringLookup into a name-to-value dictionary, and answers GetParam from it; file or
 * parse errors propagate to the caller.
 */
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;

namespace XmlConfiguration
{
    class XmlConfig
    {
        private XmlDocument document = null;
        private string fileName = null;
        private Dictionary<string, string> values = null;

        public XmlConfig(string Text)
        {
            fileName = Text;
            document = new XmlDocument();
            using (XmlTextReader TextReader = new XmlTextReader(fileName))
            {
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched.
                TextReader.XmlResolver = null;
                document.Load(TextReader);
            }

            XmlNodeList nodeList = document.GetElementsByTagName(pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(0));
            values = new Dictionary<string, string>();
            for(int i=0;i<nodeList.Count;i++)
            {
                XmlAttributeCollection attCol = nodeList.Item(i).Attributes;
                for (int j = 0; j < attCol.Count; j++ )
                {
                    XmlAttribute att = attCol[j];
                    // Indexer assignment lets a later attribute with the same name overwrite an
                    // earlier one instead of throwing.
                    values[att.Name] = att.Value;
                }
            }
        }

        public string GetParam(string Name)
        {
            if (values.ContainsKey(Name))
            {
                return values[Name];
            }
            else
            {
                // A missing name shows a message box and returns null, so callers must handle
                // null.
                MessageBox.Show(pLTxp9wqpjc7L3ZrLV.StringLookup.xgQILZaJSX(16) + Name);
                return null;
            }
        }
    }
}
