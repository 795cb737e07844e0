/*
 * Holds a fixed table of programs, each with a short code, a title and an optional reading, and
 * converts between codes, titles and the URL or file-name strings built around a code. Lookups
 * find the first match in one list and use its position to read another.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DrasaZo
{
    public class NameTable
    {
        //プログラムコードと題名の辞書
        List<string> codeName   = new List<string>();
        List<string> titleName = new List<string>();
        List<string> phonetic = new List<string>();

        public NameTable()
        {
            // Adding through one helper keeps the three lists the same length.
            Action<String, String, String> add = (code, title, phone) =>
            {
                codeName.Add(code);   
                titleName.Add(title);
                phonetic.Add(phone);
            };

            add("sps", "スノーさんのフォトスクランブル", "");
            add("tadaima", "ただいま！", "");
            add("tbr", "takanobookradio", "");
            add("mun", "Unnatural", "");
            add("kdb", "食い倒れ万歳！", "くいだおればんざい！");
            add("diet", "みんなのダイエット", "");
            add("oishisou", "おいし荘", "おいしそう");
            add("potato", "ハンスケのScramble POTATO", "");  
        }
        public int Count{ get{ return titleName.Count; } }


        public String GetTitle_byNum(int i)
        {
            // An index at or past Count yields "" instead of throwing.
            if (i >= titleName.Count)
                return "";

            return titleName[i];
        }
        public String GetCode_byTitle(String title)
        {
            int i = 0;
            bool found = false;
            // The counter runs until the first match, so i - 1 is its index; an empty or unmatched
            // list leaves found false and "" is returned.
            titleName.Find(s => { ++i;
                if (s == title) found = true;
                return found; });
            if (!found) return "";

            return codeName[i - 1];
        }
        public String GetCode_byURL(string url)
        {
             // Skips "progdata" and the slash after it (8 + 1 characters) and keeps the text up to
             // the next slash, so "x/progdata/kdb/y/f" gives "kdb".
             String s = url.Substring(url.IndexOf("progdata") + 9);
             s = s.Remove(s.IndexOf("/"));
            return s;
        }

        public String GetFileName_byURL(string url)
        {
            // Drops everything through the first slash and joins the rest with underscores, so
            // "a/b/c.mp3" becomes "b_c.mp3".
            return url.Substring(url.IndexOf("/") +1).Replace("/", "_");
        }
        public String GetTitle_byCode(String code, String nmbr)
        {
            int i = 0;
            bool found = false;
            codeName.Find(s => {
                ++i;
                if (s == code)  found = true;
                return found; 
            });
            if (!found) return "";

            return titleName[i - 1] + "　Vol." + nmbr + ".mp3";
        }
        public String GetPhonetic_byCode(String code)
        {
            int i = 0;
            bool found = false;
            codeName.Find(s => { ++i;
                if (s == code) found = true;
                return found; });
            if (!found) return "";

            return phonetic[i - 1];
        }
        public String GetHead_byCode(String code)
        {
            return "http://beltarix.jp/";
        }
        public String GetID_byCode(String code, String year , String fName)
        {

            String s = System.IO.Path.GetFileName(fName);
            
            // Keeps the file name after its first dot, or the whole name if there is no dot,
            // because IndexOf returns -1.
            return "http://www.beltarix.jp/progdata/" + code + "/" + year + "/" + code + s.Substring(s.IndexOf(".")+1);
        }
        public String GetURL_byCode(String code)
        {
            return "http://beltarix.jp/rss/" + code + ".xml";
        }

    }
}
