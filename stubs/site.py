#!/usr/bin/env python3
# Stand-in for the programme site, which can't be reached from this machine.
# The program reaches it as its HTTP proxy (http_proxy=http://127.0.0.1:PORT), so no address
# in the code changes. It serves a folder laid out as the site: FOLDER/progdata/<code>/<yyyy>/<file>.
#   GET /rss/<code>.xml  an RSS 2.0 feed built at each request from the files present, newest first
#   GET /progdata/...    the file itself, 404 when it isn't there
# Usage: python3 stubs/site.py PORT FOLDER   (listens on 127.0.0.1 only)
import email.utils
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import unquote, urlsplit
from xml.sax.saxutils import escape, quoteattr

ROOT = sys.argv[2] if len(sys.argv) > 2 else "."


def feed(host, code):
    base = os.path.join(ROOT, "progdata", code)
    files = []
    if os.path.isdir(base):
        for year in os.listdir(base):
            if os.path.isdir(os.path.join(base, year)):
                files += [(year, name) for name in os.listdir(os.path.join(base, year))]
    items = []
    for year, name in sorted(files, reverse=True):
        path = os.path.join(base, year, name)
        url = "http://%s/progdata/%s/%s/%s" % (host, code, year, name)
        items.append(
            "<item><title>%s</title><enclosure url=%s length=\"%d\" type=\"audio/mpeg\"/>"
            "<pubDate>%s</pubDate></item>"
            % (escape(name), quoteattr(url), os.path.getsize(path),
               email.utils.formatdate(os.path.getmtime(path))))
    return ('<?xml version="1.0" encoding="UTF-8"?>\n<rss version="2.0"><channel><title>%s</title>%s'
            "</channel></rss>\n" % (escape(code), "".join(items))).encode("utf-8")


class Site(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        path = unquote(url.path)
        host = url.netloc or self.headers.get("Host", "localhost")
        if path.startswith("/rss/") and path.endswith(".xml"):
            self.reply(200, "application/rss+xml", feed(host, path[5:-4]))
            return
        file = os.path.normpath(os.path.join(ROOT, path.lstrip("/")))
        if path.startswith("/progdata/") and os.path.isfile(file):
            with open(file, "rb") as f:
                self.reply(200, "application/octet-stream", f.read())
            return
        self.reply(404, "text/plain", b"Not Found")

    def reply(self, status, kind, body):
        self.send_response(status)
        self.send_header("Content-Type", kind)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    ROOT = os.path.abspath(ROOT)
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Site).serve_forever()
