#!/usr/bin/env python3
"""Stand-in for the speed test's FTP server (speedtest.example), handed on to pyftpdlib.

User <FTP_LOGIN> / <FTP_PASSWORD>; its folder holds DownloadTestFile.123, made sparse at start and
large enough to outlast 20 s, and takes uploads. Transfers are throttled so that readings on
loopback look like a line's and fit the gauge's 0-100 Mbit/s scale. Usage: ftp_server.py [PORT]
"""
import os
import sys
import tempfile

from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import FTPHandler, ThrottledDTPHandler
from pyftpdlib.servers import FTPServer

MiB = 1024 * 1024

root = tempfile.mkdtemp(prefix="netspeed2-ftp-")
with open(os.path.join(root, "DownloadTestFile.123"), "wb") as f:
    f.truncate(1024 * MiB)

authorizer = DummyAuthorizer()
authorizer.add_user("<FTP_LOGIN>", "<FTP_PASSWORD>", root, perm="elrw")

ThrottledDTPHandler.write_limit = 10 * MiB  # download, bytes a second
ThrottledDTPHandler.read_limit = 2 * MiB  # upload
FTPHandler.authorizer = authorizer
FTPHandler.dtp_handler = ThrottledDTPHandler

FTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 21), FTPHandler).serve_forever()
