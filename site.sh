#!/usr/bin/env bash
# Builds the site and serves it at http://127.0.0.1:8080/ until stopped. With a command, runs that
# command against the served site, then stops the site and exits with the command's status.
set -e
cd "$(dirname "$0")"
npm ci --no-audit --no-fund
dotnet build src --nologo
mkdir -p run
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 > run/mono.log 2>&1 &
nginx -p "$PWD" -c nginx.conf &
trap 'kill $(jobs -p) 2>/dev/null' EXIT
for i in $(seq 60); do
    curl -sf -o /dev/null http://127.0.0.1:8080/Tablet/TransferToClientAccountTablet.aspx && break
    sleep 1
done
echo "Serving http://127.0.0.1:8080/Tablet/TransferToClientAccountTablet.aspx?UserId=C1001"
if [ $# -gt 0 ]; then
    "$@"
else
    wait
fi
