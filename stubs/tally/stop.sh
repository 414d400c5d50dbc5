#!/bin/bash
# Stands in for Tally: stops the Tally stand-in started by start.sh on the given port
# (default: every port it was started on). MariaDB is left running.
DIR="$(cd "$(dirname "$0")" && pwd)"
if [ -n "$1" ]; then FILES="$DIR/run/tallystub-$1.pid"; else FILES="$(ls "$DIR"/run/tallystub-*.pid 2>/dev/null)"; fi
for F in $FILES; do
    [ -f "$F" ] || continue
    PID="$(cat "$F")"
    # only a process that is still this stand-in (the pid may have been reused)
    if tr '\0' ' ' < "/proc/$PID/cmdline" 2>/dev/null | grep -q "TallyStub.exe" && kill "$PID" 2>/dev/null; then
        for _ in $(seq 1 20); do kill -0 "$PID" 2>/dev/null || break; sleep 0.25; done
        kill -9 "$PID" 2>/dev/null || true
        echo "stopped Tally stand-in (pid $PID)"
    fi
    rm -f "$F"
done
exit 0
