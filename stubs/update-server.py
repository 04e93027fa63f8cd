#!/usr/bin/env python3
# Stand-in for the update server: serves GET /php/update.php with the text of a release file
# (line 1 the newest version, line 2 its version name, then what's new), 404 for anything else.
# Usage: python3 stubs/update-server.py RELEASE_FILE PORT
import http.server
import sys
from urllib.parse import urlsplit

release, port = sys.argv[1], int(sys.argv[2])


class UpdateHandler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        if urlsplit(self.path).path != "/php/update.php":
            self.send_error(404)
            return
        with open(release, "rb") as f:
            body = f.read()
        self.send_response(200)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


http.server.HTTPServer(("127.0.0.1", port), UpdateHandler).serve_forever()
