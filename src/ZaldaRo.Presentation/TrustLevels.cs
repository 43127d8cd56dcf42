using System.Collections.Generic;
using System.Xml;

namespace ZaldaRo.Presentation
{
    /// <summary>
    /// The named trust levels of a definitions file, in file order. Each TrustLevel element's name
    /// attribute names a level, and its content is the trustInfo permission XML for that level.
    /// </summary>
    public class TrustLevels
    {
        private Dictionary<string, string> _permissions = new Dictionary<string, string>();
        private List<string> _names = new List<string>();

        public TrustLevels(string xmlFilename)
        {
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.Load(xmlFilename);

            foreach (XmlElement level in doc.DocumentElement.GetElementsByTagName("TrustLevel"))
            {
                string name = level.GetAttribute("name");
                _names.Add(name);
                _permissions[name] = level.InnerXml.Trim();
            }
        }

        public IEnumerable<string> TrustLevelNames
        {
            get { return _names; }
        }

        public string GetPermissions(string trustLevelName)
        {
            return _permissions[trustLevelName];
        }
    }
}
