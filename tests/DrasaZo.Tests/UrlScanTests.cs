/*
 * Checks that getUrlList keeps only this programme's episode paths, in feed order, once each, with
 * each date as written in the feed. The feed address is answered from a local file, so no network
 * is used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Xunit;

namespace DrasaZo.Tests
{
    public class UrlScanTests
    {
        // Answers the feed address of the programme "tst" with a file.
        class FeedFile : IWebRequestCreate
        {
            public string Path;
            /// <summary>
            /// The requested address is ignored, and every request is answered by reading the file.
            /// </summary>
            public WebRequest Create(Uri uri) { return WebRequest.Create(new Uri(Path)); }
        }

        [Fact]
        public void FeedItemsGiveTheirPathAndDateInOrderOnce()
        {
            string feed = Path.Combine(Helpers.NewFolder(), "tst.xml");
            File.WriteAllText(feed, @"<?xml version=""1.0"" encoding=""UTF-8""?><rss version=""2.0""><channel>
<item><enclosure url=""http://beltarix.jp/progdata/tst/2014/tst0003.mp3""/><pubDate>Wed, 05 Mar 2014 01:30:00 +0900</pubDate></item>
<item><title>no enclosure</title><pubDate>Tue, 04 Mar 2014 10:00:00 +0900</pubDate></item>
<item><enclosure url=""http://beltarix.jp/progdata/kdb/2014/kdb0002.mp3""/><pubDate>Tue, 04 Mar 2014 10:00:00 +0900</pubDate></item>
<item><enclosure url=""http://beltarix.jp/progdata/tst/2014/tst0002.mp3""/><pubDate>Sat, 01 Feb 2014 23:00:00 GMT</pubDate></item>
<item><enclosure url=""http://beltarix.jp/progdata/tst/2014/tst0003.mp3""/><pubDate>Fri, 31 Jan 2014 10:00:00 +0900</pubDate></item>
<item><enclosure url=""http://beltarix.jp/progdata/tst/2013/tst0001.m4a""/><pubDate>Tue, 31 Dec 2013 20:00:00 -0500</pubDate></item>
</channel></rss>");
            // Registration is by address prefix and lasts for the rest of the process.
            WebRequest.RegisterPrefix(new NameTable().GetURL_byCode("tst"), new FeedFile { Path = feed });

            Dictionary<string, string> list = new URL_Scan().getUrlList("tst");

            // Worked example: the 01:30 +0900 item on 5 March gives 14.03.05 though it is still 4
            // March in UTC, and the -0500 item gives 13.12.31. The item without an enclosure, the
            // kdb path and the repeated tst0003 are dropped, and the repeat keeps the first date.
            Assert.Equal(new[] {
                new KeyValuePair<string, string>("progdata/tst/2014/tst0003.mp3", "14.03.05"),
                new KeyValuePair<string, string>("progdata/tst/2014/tst0002.mp3", "14.02.01"),
                new KeyValuePair<string, string>("progdata/tst/2013/tst0001.m4a", "13.12.31") }, list.ToArray());
        }
    }
}
