#!/bin/sh
# Starts the cloud-service stand-in (and its always-refusing licence server stand-in) in the
# background on 127.0.0.1:<port>, from a fresh copy of seed/ in <datadir>.
# Usage: start.sh [port=8090] [datadir=stubs/server/data]
# The update release exe served under /files/ is copied from $SOLVEVAN_EXE, or else from the
# program's build output when there is one; without it v1/update/download answers "no update".
set -e
here=$(cd "$(dirname "$0")" && pwd)
port=${1:-8090}
data=${2:-$here/data}
exe=$here/bin/Debug/net48/CloudStub.exe
pidfile=${TMPDIR:-/tmp}/cloudstub-$port.pid

# Build when the exe is missing or older than its sources.
[ "$exe" -nt "$here/CloudStub.cs" ] && [ "$exe" -nt "$here/CloudStub.csproj" ] || dotnet build "$here/CloudStub.csproj" -nologo -v q >&2
"$here/stop.sh" "$port"
# and one that another checkout started on this port
pkill -f "CloudStub.exe $port " && sleep 1 || true

# Wipe only a folder that holds stand-in state (or nothing).
if [ -d "$data" ] && [ -n "$(ls -A "$data")" ] && [ ! -f "$data/state.json" ]; then
    echo "$data is not a stand-in data folder; not wiping it" >&2
    exit 1
fi
rm -rf "$data"
mkdir -p "$data"
cp -R "$here/seed/." "$data/"
release=${SOLVEVAN_EXE:-$(ls "$here"/../../src/bin/*/net48/SolveVan.exe 2>/dev/null | head -n 1)}
[ -n "$release" ] && [ -f "$release" ] && cp "$release" "$data/files/SolveVan.exe"

nohup mono "$exe" "$port" "$data" >"$data/server.log" 2>&1 &
echo $! >"$pidfile"

i=0
while [ $i -lt 100 ]; do
    code=$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$port/files/" 2>/dev/null || true)
    if [ "$code" != "000" ] && [ -n "$code" ]; then
        echo "cloud stand-in running on http://127.0.0.1:$port/ (pid $(cat "$pidfile"), data $data)"
        exit 0
    fi
    kill -0 "$(cat "$pidfile")" 2>/dev/null || break
    i=$((i + 1))
    sleep 0.2
done
echo "cloud stand-in did not start; see $data/server.log" >&2
exit 1
