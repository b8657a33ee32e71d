#!/usr/bin/env bash
# Gives the app its servers on this machine, runs CMD, stops the servers and exits with CMD's
# status. The servers are stand-ins for ones that cannot be had here (see README).
# Usage: stubs/run.sh CMD...
set -u
here="$(cd "$(dirname "$0")" && pwd)"
log="${TMPDIR:-/tmp}/netspeed2-servers.log"

if ! /usr/bin/python3 -c "import pyftpdlib" 2>/dev/null; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq python3-pyftpdlib >/dev/null
fi

for host in speedtest.example; do
    grep -qE "^127\.0\.0\.1\s(.*\s)?$host(\s|$)" /etc/hosts || echo "127.0.0.1 $host" >> /etc/hosts
done

pids=()
trap 'kill "${pids[@]}" 2>/dev/null' EXIT
/usr/bin/python3 "$here/ftp_server.py" >>"$log" 2>&1 &
pids+=($!)

for port in 21; do
    for _ in $(seq 100); do
        (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break
        sleep 0.1
    done
done

"$@"
