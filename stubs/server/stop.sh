#!/bin/sh
# Stops the cloud-service stand-in started by start.sh on the given port (by its recorded pid).
# Usage: stop.sh [port=8090]
port=${1:-8090}
pidfile=${TMPDIR:-/tmp}/cloudstub-$port.pid
[ -f "$pidfile" ] || exit 0
pid=$(cat "$pidfile")
if kill -0 "$pid" 2>/dev/null; then
    kill "$pid"
    i=0
    while kill -0 "$pid" 2>/dev/null && [ $i -lt 50 ]; do i=$((i + 1)); sleep 0.1; done
fi
rm -f "$pidfile"
