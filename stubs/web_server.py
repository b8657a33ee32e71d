#!/usr/bin/env python3
"""Stand-in for the two web services NetworkInfo calls, which cannot be had here.

- ip-api.com (HTTP): /json/?fields=... answers JSON with only the fields asked for, of isp, org,
  as, asname, lat, lon and query. query is the caller's address; the rest comes from the small
  table of address ranges below, and an address outside it gets only what can be filled.
- api64.ipify.org (HTTPS): answers the caller's address as plain text.

Usage: web_server.py IPV6_ADDRESS CERT KEY [HTTP_PORT HTTPS_PORT]
"""
import ipaddress
import json
import socket
import ssl
import sys
import threading
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

# This machine's ranges: loopback, and the unique-local range the HTTPS service listens in.
LOOPBACK = {"isp": "Loopback", "org": "This machine", "as": "AS64512 Loopback", "asname": "LOOPBACK",
            "lat": 52.5200, "lon": 13.4050}
RANGES = [
    (ipaddress.ip_network("127.0.0.0/8"), LOOPBACK),
    (ipaddress.ip_network("::1/128"), LOOPBACK),
    (ipaddress.ip_network("fd00::/8"), {"isp": "Unique local", "org": "Test servers",
     "as": "AS64513 Unique local", "asname": "ULA", "lat": 50.1109, "lon": 8.6821}),
]
FIELDS = ["isp", "org", "as", "asname", "lat", "lon", "query"]


def lookup(address):
    found = {"query": address}
    for network, info in RANGES:
        if ipaddress.ip_address(address) in network:
            found.update(info)
    return found


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        caller = self.client_address[0]
        if self.server.server_port == https_port:
            self.answer("text/plain", caller)
            return
        url = urlparse(self.path)
        if url.path.rstrip("/") != "/json":
            self.send_error(404)
            return
        asked = parse_qs(url.query).get("fields", [",".join(FIELDS)])[0].split(",")
        found = lookup(caller)
        self.answer("application/json", json.dumps({f: found[f] for f in FIELDS if f in asked and f in found}))

    def answer(self, kind, text):
        body = text.encode()
        self.send_response(200)
        self.send_header("Content-Type", kind)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


class Server6(ThreadingHTTPServer):
    address_family = socket.AF_INET6


ipv6, cert, key = sys.argv[1:4]
http_port, https_port = (int(p) for p in sys.argv[4:6]) if len(sys.argv) > 5 else (80, 443)

secure = Server6((ipv6, https_port), Handler)
context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
context.load_cert_chain(cert, key)
secure.socket = context.wrap_socket(secure.socket, server_side=True)
threading.Thread(target=secure.serve_forever, daemon=True).start()
ThreadingHTTPServer(("127.0.0.1", http_port), Handler).serve_forever()
