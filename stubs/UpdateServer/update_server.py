#!/usr/bin/env python3
"""Stand-in for the AutoUpdater's update server (a host the project cannot have): serves the
updates file (ini format, one section per update) and the packages it names from a folder, over
HTTP on 127.0.0.1.  Usage: update_server.py [folder, default: site beside this script] [port, default 8765]"""
import functools, http.server, os, sys

folder = sys.argv[1] if len(sys.argv) > 1 else os.path.join(os.path.dirname(os.path.abspath(__file__)), 'site')
port = int(sys.argv[2]) if len(sys.argv) > 2 else 8765
handler = functools.partial(http.server.SimpleHTTPRequestHandler, directory=folder)
server = http.server.ThreadingHTTPServer(('127.0.0.1', port), handler)
print('Serving %s on http://127.0.0.1:%d/' % (folder, port), flush=True)
server.serve_forever()
