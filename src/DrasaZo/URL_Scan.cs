using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml;

namespace DrasaZo
{
    public class URL_Scan
    {
        private string Title = Path.GetFileNameWithoutExtension(Application.ExecutablePath);

        //====  Back number list  ====

        // Reads the programme's RSS feed and returns, in the feed's order (newest first), each
        // episode's path below the site root, "progdata/<code>/<yyyy>/<file>", with its date as
        // "yy.MM.dd". A feed that can't be read gives an empty list.
        public Dictionary<string, string> getUrlList(string code)
        {
            Dictionary<string, string> urlList = new Dictionary<string, string>();
            NameTable nameTable = new NameTable();
            XmlDocument rss = new XmlDocument();

            try
            {
                using (WebClient webClient = new WebClient())
                    rss.Load(new MemoryStream(webClient.DownloadData(nameTable.GetURL_byCode(code))));
            }
            catch (WebException ex)
            {
                MessageBox.Show(ex.Message, Title, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return urlList;
            }

            foreach (XmlElement item in rss.SelectNodes("/rss/channel/item"))
            {
                XmlElement enclosure = item["enclosure"];
                string url = (enclosure != null) ? enclosure.GetAttribute("url") : "";

                // Only files under this programme's folder are episodes; a path met twice is kept once.
                int start = url.IndexOf("progdata/" + code + "/");
                if (start < 0 || urlList.ContainsKey(url.Substring(start))) continue;

                // The date is taken as written in pubDate, in the feed's own time zone.
                DateTimeOffset date = DateTimeOffset.Parse(item["pubDate"].InnerText, CultureInfo.InvariantCulture);

                urlList.Add(url.Substring(start), date.ToString("yy.MM.dd", CultureInfo.InvariantCulture));
            }

            return urlList;
        }
    }
}
