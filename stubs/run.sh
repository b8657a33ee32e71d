#!/usr/bin/env bash
# Gives the app its servers on this machine, runs CMD, stops the servers and exits with CMD's
# status. The servers are stand-ins for ones that cannot be had here (see README).
# Usage: stubs/run.sh CMD...
set -u
here="$(cd "$(dirname "$0")" && pwd)"
state="${TMPDIR:-/tmp}/netspeed2-servers"
log="$state/servers.log"
ipv6=fd15:3e7d:52a1::1
mkdir -p "$state"

need=()
/usr/bin/python3 -c "import pyftpdlib" 2>/dev/null || need+=(python3-pyftpdlib)
command -v openssl >/dev/null || need+=(openssl)
command -v update-ca-certificates >/dev/null || need+=(ca-certificates)
command -v ip >/dev/null || need+=(iproute2)
if [ ${#need[@]} -gt 0 ]; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null
fi

# The HTTPS stand-in's certificate, trusted by the machine.
if [ ! -f "$state/web.key" ] || ! cmp -s "$state/web.crt" /usr/local/share/ca-certificates/netspeed2-stubs.crt; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=api64.ipify.org" \
        -addext "subjectAltName=DNS:api64.ipify.org" -keyout "$state/web.key" -out "$state/web.crt" 2>/dev/null
    cp "$state/web.crt" /usr/local/share/ca-certificates/netspeed2-stubs.crt
    update-ca-certificates >/dev/null 2>&1
fi
ip -6 addr show dev lo | grep -q "$ipv6/128" || ip -6 addr add "$ipv6/128" dev lo nodad

while read -r address host; do
    grep -qE "^$address\s(.*\s)?$host(\s|$)" /etc/hosts || echo "$address $host" >> /etc/hosts
done <<HOSTS
127.0.0.1 speedtest.example
127.0.0.1 ip-api.com
$ipv6 api64.ipify.org
HOSTS

pids=()
trap 'kill "${pids[@]}" 2>/dev/null' EXIT
/usr/bin/python3 "$here/ftp_server.py" >>"$log" 2>&1 &
pids+=($!)
/usr/bin/python3 "$here/web_server.py" "$ipv6" "$state/web.crt" "$state/web.key" >>"$log" 2>&1 &
pids+=($!)

for address in 127.0.0.1/21 127.0.0.1/80 "$ipv6/443"; do
    for _ in $(seq 100); do
        (exec 3<>"/dev/tcp/$address") 2>/dev/null && break
        sleep 0.1
    done
done

"$@"
